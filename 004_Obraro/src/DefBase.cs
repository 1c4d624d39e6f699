using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using System.Reflection;

namespace Obraro
{
    /// <summary>
    /// Een eigenschap kan als volgt berekend worden:
    /// "B|R|1|6" geeft aan dat een eigenschap gekozen moet worden tussen een min en max. 
    /// </summary>
	public abstract class DefBase

	{
		public const string  attTIDS = "Template";

		List<string> _randomNames = new List<string>();
		List<double> _randomMinValue = new List<double>();
		List<double> _randomMaxValue = new List<double>();


		int _aantalKeerGekozen = 0;

		public DefBase()
		{
		}

        public void ResetAantalKeerGekozen()
        {
            _aantalKeerGekozen = 0;
        }
        
        

        public int AantalKeerGekozen()
        {
            return _aantalKeerGekozen;
        }

		/// <summary>
		/// Kiest een object met minimaal aantal representaties en hiervan wordt N met een formule gegenereerd
		/// Let op, N wordt niet meer bijgehouden maar kan opeens anders zijn. 
		/// </summary>
		public void Kies()
		{
			// Every registered property gets a new random value on each pick, so earlier values
			// are not kept.
			_aantalKeerGekozen++;
			int index = -1;
			foreach(string name in _randomNames)
			{
				index++;
				SetRandomValue(name, _randomMinValue[index], _randomMaxValue[index]);
			}
		}

		public void RegisterRandomBerekening(string propName, double minValue, double maxValue)
		{
            // A name that is not a public property of the runtime type is ignored silently.
            PropertyInfo prop = GetType().GetProperty(propName);
			if(prop != null)
			{
				_randomNames.Add(propName);
				_randomMinValue.Add(minValue);
				_randomMaxValue.Add(maxValue);
			}
		}

		void SetRandomValue(string name, double minValue, double maxValue)
		{
			double doubleValue = Lib.RandomFuncs.RandomDouble(minValue, maxValue);

            PropertyInfo prop = GetType().GetProperty(name);
			// An int property gets the value cut towards zero: 5.9 becomes 5.
			prop.SetValue(this, (prop.PropertyType == typeof(int)) ? (object)(int)doubleValue : (object)doubleValue, null);
		}

		/// <summary>
		/// Registers a random range for every property whose attribute has the form "B|R|min|max".
		/// A min that cannot be parsed becomes 0 and a max becomes 1; "B|R|1|6" gives a range from
		/// 1 to 6.
		/// </summary>
		void InventRandomFuncs(XmlNode node)
		{
			if(node != null)
			{
				foreach(var prop in this.GetType().GetProperties())
				{
					string eigValue = XmlHelper.GetStringAttribute(node, prop.Name, "", true);
					if(eigValue.Length > 0 && eigValue.Substring(0, 1).ToUpper() == "B")
					{
						string[] pars = eigValue.Split('|');
						if(pars.Length > 3 && pars[1].ToUpper() == "R")
						{
							this.RegisterRandomBerekening(prop.Name, XmlHelper.GetDoubleValue(pars[2], 0), XmlHelper.GetDoubleValue(pars[3], 1));
						}
					}
				}
			}
		}

		/// <summary>
		/// Zoekt het te kiezen element een een lijst. 
		/// Het geeft het element terug met aantalKeerGekozen het laagst is.
		/// </summary>
		public static int GetStartIndex<T>(List<T> lijst) where T : DefBase
		{
			// An empty list returns -1. With ties, the first item having the lowest count wins;
			// counts {2,0,0} give 1.
			int startIndex = -1;
			if(lijst.Count() > 0)
			{
				startIndex = 0;
				int min = lijst.Select(x => x.AantalKeerGekozen()).Min();
				startIndex = lijst.FindIndex(x => x.AantalKeerGekozen() == min);
			}
			return startIndex;
		}


	}


}
