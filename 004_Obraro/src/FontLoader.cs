/*
 * Registers the fonts declared in the configuration and hands out FontFamily objects by name. A
 * name not registered through Init falls back to a FontFamily constructed from the name itself.
 */
using System;
using System.Linq;
using System.Xml;
using System.Collections.Generic;

using System.Windows;
using System.Windows.Media;

namespace Obraro
{
	public static class FontLoader
	{
		static Dictionary<string, FontFamily> _fontFamilies = new Dictionary<string, FontFamily>();

		public static void Init(XmlNode configRoot)
		{
			List<DefFontLoader> list = DefFontLoader.CreateList(configRoot);
			foreach(DefFontLoader def in list)
			{
				// Uses the WPF "location#family" form, so the family is looked up inside the given
				// file.
				FontFamily family = new FontFamily(def.Bestand + "#" + def.Naam);
				// When two definitions share a name, the first one is kept.
				if(!_fontFamilies.ContainsKey(def.Naam))
				{
					_fontFamilies.Add(def.Naam, family);
				}
			}

		}

		public static bool TestFont(FontFamily family, string naam)
		{
			bool result = false;
			if(family != null)
			{
				result = family.FamilyNames.Values.Contains(naam);
			}
			return result;
		}

		public static FontFamily GetFont(string naam)
		{
			FontFamily result;
			if(_fontFamilies.ContainsKey(naam))
			{
				result = _fontFamilies[naam];
			}
			else
			{
				result = new FontFamily(naam);
			}
			return result;
		}


	}
}
