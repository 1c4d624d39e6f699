/*
 * Builds, by reflection, a description of an enum whose fields each describe one keyword of an
 * action string. MetaActionString reads the enum's attribute and then creates one
 * MetaActionStringKeyWord per keyword attribute on each field. Each keyword in turn creates one
 * MetaActionStringPar per parameter attribute on its field. Attribute values are looked up by
 * member name through Inventor.GetParValue and Inventor.GetStringArrayValue. Parameters are kept
 * ordered by Positie, which both the definition text and the required-parameter check rely on.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace Obraro
{
	public class MetaActionString
	{
		public string Naam { get; private set; }
		public string NameOfEnum { get; private set; }
		public Type EnumType { get; private set; }
		public string Uitleg { get; private set; }


		public bool HasSingleKeyWord { get; private set; }

		/// <summary>
		/// Filled once in the constructor; a field with two keyword attributes adds two entries,
		/// and a field with none adds nothing.
		/// </summary>
		public List<MetaActionStringKeyWord> KeyWords = new List<MetaActionStringKeyWord>();

		public MetaActionString(Type t, object attribute)
		{
			this.NameOfEnum = t.Name;
			this.EnumType = t;

			this.Naam = Inventor.GetParValue(attribute, "Naam");
			this.Uitleg = Inventor.GetParValue(attribute, "Uitleg");

			this.HasSingleKeyWord = XmlHelper.GetBoolValue(Inventor.GetParValue(attribute, "HasSingleKeyWord"), false);

			FieldInfo[] fieldinfos = t.GetFields();
			foreach (FieldInfo f in fieldinfos)
			{
				this.ReadActionStringKeyWords(f);
			}
		}

		public bool CheckKeyExist(string key)
		{
			return this.GetKeyWord(key) != null;
		}

		public MetaActionStringKeyWord GetKeyWord(string key)
		{
			// The comparison ignores case, so the first of two fields that differ only in case
			// wins.
			return this.KeyWords.FirstOrDefault(x => string.Compare(x.NameOfEnumField, key, true) == 0);
		}

		private void ReadActionStringKeyWords(FieldInfo f)
		{
			object[] attributes = f.GetCustomAttributes(true);
			foreach (object attrib in attributes)
			{
				// This matches on the simple name of the attribute type, so any attribute of that
				// name counts whatever its namespace, unlike ReadActionStringPars, which compares
				// the Type itself.
				if (attrib.GetType().Name == typeof(ActionStringKeyWordAttribute).Name)
				{
					MetaActionStringKeyWord aNewKw = new MetaActionStringKeyWord(f, attrib);
					this.KeyWords.Add(aNewKw);
				}
			}
		}
	}



	public class MetaActionStringKeyWord
	{
		public string NameOfEnumField { get; private set; }
		public string Uitleg { get; private set; }

		public int MinAantalPars { get; private set; }


		public string[] UitlegVervolg { get; private set; }

		private readonly List<MetaActionStringPar> _pars = new List<MetaActionStringPar>();

		public MetaActionStringKeyWord(FieldInfo f, object attribute)
		{
			this.NameOfEnumField = f.Name;

			this.Uitleg = Inventor.GetParValue(attribute, "Uitleg");
			// With the -1 fallback, IsVerplicht reports every parameter as optional.
			this.MinAantalPars = XmlHelper.GetIntValue(Inventor.GetParValue(attribute, "MinAantalPars"), -1);
			this.UitlegVervolg = Inventor.GetStringArrayValue(attribute, "UitlegVervolg");

			this.ReadActionStringPars(f);

		}

		public string GetDefinition()
		{
			// The result is the field name, followed, when there are parameters, by their names in
			// Positie order; e.g. field X with parameters a and b gives "X(a,b)".
			string res =this.NameOfEnumField;

			if (this._pars.Count() > 0)
			{
				res =res + "(";

				int i = -1;
				while (i < this.Parameters.Count() - 1)
				{
					i = i + 1;
					if (i > 0)
					{
						res = res + ",";
					}
					res = res + this.Parameters[i].Naam;
				}

				res = res + ")";
			}
			return res;
		}

		/// <summary>
		/// Returns the internal list itself, not a copy; items added through it skip the sorting
		/// that AddPar keeps.
		/// </summary>
		public List<MetaActionStringPar> Parameters
		{
			get
			{
				return this._pars;
			}
		}

		// fixed parameters
		public bool IsVerplicht(MetaActionStringPar par)
		{
			// A parameter is required when its index in the sorted list is below MinAantalPars;
			// e.g. with 2, the first two by Positie are required, and a parameter not in the list
			// never is.
			bool res = false;
			if (this.MinAantalPars > 0)
			{
				int idx = this._pars.IndexOf(par);
				res = (idx != -1 && idx < this.MinAantalPars);
			}
			return res;
		}


		// de parameters worden gesorteerd op positie
		public void AddPar(MetaActionStringPar value)
		{
			// eerst kopieren naar de lijst
			List<MetaActionStringPar> tmp = new List<MetaActionStringPar>();
			tmp.AddRange(this._pars);
			// append
			tmp.Add(value);

			// vervolgens order op positie
			this._pars.Clear();
			// OrderBy is stable, so parameters with equal Positie keep the order in which they
			// were added.
			this._pars.AddRange(tmp.OrderBy(t => t.Positie));
		}

		private void ReadActionStringPars(FieldInfo f)
		{
			object[] attributes = f.GetCustomAttributes(true);
			foreach (object attrib in attributes)
			{
				if (attrib.GetType() == typeof(ActionStringParAttribute))
				{
					MetaActionStringPar aNewKw = new MetaActionStringPar(f, attrib);
					this.AddPar(aNewKw);
				}
			}
		}

	}

	public class MetaActionStringPar
	{
		public int Positie { get; private set; }
		public string Naam { get; private set; }
		public string DefaultValue { get; private set; }
		public string Uitleg { get; private set; }
		public enumActionStringDataType DataType { get; private set; }
		public enumPadSoort PadSoort { get; private set; }
		public string[] Opties { get; private set; }
		public string[] OptiesUitleg { get; private set; }
		public string RootDirAttrib { get; private set; }
		public string DirAttrib { get; private set; }
		public string VasteDir { get; private set; }

		public MetaActionStringPar(FieldInfo f, object attribute)
		{
			this.Positie = XmlHelper.GetIntValue(Inventor.GetParValue(attribute, "Pos"), 0);
			this.Naam = Inventor.GetParValue(attribute, "Naam");
			this.DefaultValue = Inventor.GetParValue(attribute, "DefaultValue");
			this.Uitleg = Inventor.GetParValue(attribute, "Uitleg");
			string SdataType = Inventor.GetParValue(attribute, "DataType");
			// With the geen fallback, GetPadSoortFromDataType below gives Geen.
			this.DataType = Lib.GetEnumValueFromString(SdataType, enumActionStringDataType.geen);
			this.PadSoort = GetPadSoortFromDataType(this.DataType);
			this.Opties = Inventor.GetStringArrayValue(attribute, "Opties");
			this.OptiesUitleg = Inventor.GetStringArrayValue(attribute, "OptiesUitleg");
			this.VasteDir = Inventor.GetParValue(attribute, "VasteDir");
			this.DirAttrib = Inventor.GetParValue(attribute, "DirAttrib");
			this.RootDirAttrib = Inventor.GetParValue(attribute, "RootDirAttrib");
		}

		/// <summary>
		/// Only the file, dir and fileofdir data types give a path kind; every other value gives
		/// Geen.
		/// </summary>
		private static enumPadSoort GetPadSoortFromDataType(enumActionStringDataType dataType)
		{
			enumPadSoort res = enumPadSoort.Geen;

			if (dataType == enumActionStringDataType.file)
			{
				res = enumPadSoort.File;
			}
			else if (dataType == enumActionStringDataType.dir)
			{
				res = enumPadSoort.Dir;
			}
			else if (dataType == enumActionStringDataType.fileofdir)
			{
				res = enumPadSoort.FileOfDir;
			}
			return res;
		}


	}
}
