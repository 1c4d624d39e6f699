/*
 * Builds a catalogue of application metadata by scanning every type in the executing assembly with
 * reflection. Class attributes give the app name, threshold version, help documents and layer
 * info, public property attributes give root-defined directories, and enums give data types and
 * action strings. After the scan, the constructor builds the config and settings trees through
 * Inventor and the list of standard directories. Callers then search those trees by key or name,
 * resolve file attributes of XML config elements to paths under StartupPars.DataDir, and read
 * version info picked by highest Volgnummer.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml;

namespace Obraro
{
	public class MetaAppInfo
	{
		/// <summary>
		/// Built only after the assembly scan, because it is derived from the collected
		/// ActionStrings.
		/// </summary>
		public MetaConfigNode ConfigRoot { get; private set; }
		public MetaConfigNode SettingsRoot { get; private set; }
		public string WerkNaam { get; private set; }
		public string DrempelVersie { get; private set; }

		/// <summary>
		/// Keyed by the attribute's RootAttribute. Empty roots are never added, and for a duplicate
		/// root the first property scanned is kept.
		/// </summary>
		public Dictionary<string, MetaRootDefinedDir> RootDefinedDirs = new Dictionary<string, MetaRootDefinedDir>();
		/// <summary>
		/// Holds the lowercased data dir, each root-defined Pad lowercased, and its "voorwerp" and
		/// "voorwerpen" subdirs; TellerFuncsDir is added without lowercasing. Duplicates are not
		/// removed.
		/// </summary>
		public List<string> StandardDirs = new List<string>();

		public List<MetaDataType>	DataTypes	= new List<MetaDataType>();
		public List<MetaActionString> ActionStrings = new List<MetaActionString>();
		public List<MetaLaagInfo> Lagen = new List<MetaLaagInfo>();
		/// <summary>
		/// Keyed by help doc name; Dictionary.Add throws if two HelpDocAttribute usages share a
		/// name.
		/// </summary>
		public Dictionary<string, string> HelpDocs = new Dictionary<string, string>();

		private List<MetaVersie> _versies;

		private ScenarioManager _scenarios;

		/// <summary>
		/// The scenarios the game registers (tool mode scenariostart), made on first use.
		/// </summary>
		public ScenarioManager Scenarios
		{
			get
			{
				if (_scenarios == null)
					_scenarios = new ScenarioManager();
				return _scenarios;
			}
		}

		/// <summary>
		/// Private, so instances come only from Create. The order matters: the scan must fill
		/// ActionStrings before ConfigRoot is built from them, and RootDefinedDirs before
		/// ProcessDirs reads them.
		/// </summary>
		private MetaAppInfo()
		{
			Assembly assembly = Assembly.GetExecutingAssembly();
			foreach (Type type in assembly.GetTypes())
			{
				if (type.IsClass)
				{
					ReadCustomAttributesFromClass(type);
					ReadCustomAttributesFromClassMember(type);
					_versies = Inventor.GetVersieInfo(assembly);
				}
				else if (type.IsEnum)
				{
					ReadCustomAttributesFromEnum(type);
				}
			}
			ConfigRoot = Inventor.GetConfigRoot(ActionStrings);
			SettingsRoot = Inventor.GetConfigRoot(enumXmlType.Settings);
			ProcessDirs();
		}

		/// <summary>
		/// Joins the names of combination layers in quotes, skipping empty names. For example,
		/// layers "a" and "b" give "'a','b'"; with no such layers the result is an empty string.
		/// </summary>
		public string CreateCombinatieLaagKeyDesc()
		{
			string keydesc = string.Empty;
			IEnumerable<string> naamLijst = from l in Lagen where l.SoortLaag == enumLaagSoort.combinatielaag select l.LaagNaam;
			foreach (string s in naamLijst.Where(q => !string.IsNullOrEmpty(q)))
			{
				keydesc += (keydesc != string.Empty ? "," : string.Empty);
				keydesc += "'" + s + "'";
			}
			return keydesc;
		}

		/// <summary>
		/// Reads with inherit true, so HelpDocAttribute on base classes is included as well.
		/// </summary>
		private void ReadHelpDocsFromClass(Type t)
		{
			foreach (object customAttr in t.GetCustomAttributes(true))
			{
				if (customAttr.GetType() == typeof(HelpDocAttribute))
				{
					string naam = Inventor.GetParValue(customAttr, "Naam");
					string pad = Inventor.GetParValue(customAttr, "Pad");
					HelpDocs.Add(naam, pad);
				}
			}
		}

		/// <summary>
		/// Reads with inherit false, so an attribute on a base class is not counted again for each
		/// derived class. Matching uses the exact attribute type, and if several classes carry
		/// AppInfoAttribute the last one scanned sets WerkNaam and DrempelVersie.
		/// </summary>
		private void ReadCustomAttributesFromClass(Type t)
		{
			foreach (object customAttr in t.GetCustomAttributes(false))
			{
				if (customAttr.GetType() == typeof(AppInfoAttribute))
				{
					WerkNaam = Inventor.GetParValue(customAttr, "WerkNaam");
					DrempelVersie = Inventor.GetParValue(customAttr, "DrempelVersie");
				}
				else if (customAttr.GetType() == typeof(HelpDocAttribute))
				{
					string naam = Inventor.GetParValue(customAttr, "Naam");
					string pad = Inventor.GetParValue(customAttr, "Pad");
					HelpDocs.Add(naam, pad);
				}
				else if (customAttr.GetType() == typeof(LaagInfoAttribute))
				{
					MetaLaagInfo r = new MetaLaagInfo(customAttr);
					Lagen.Add(r);
				}
			}
		}

		/// <summary>
		/// Only public properties are examined. A root already present keeps its first
		/// MetaRootDefinedDir.
		/// </summary>
		private void ReadCustomAttributesFromClassMember(Type t)
		{
			foreach (PropertyInfo propInfo in t.GetProperties())
			{
				foreach (Object propCustomAttr in propInfo.GetCustomAttributes(true))
				{
					if (propCustomAttr.GetType() == typeof(RootDefinedDirAttribute))
					{
						MetaRootDefinedDir metaDir = new MetaRootDefinedDir(propInfo, propCustomAttr);
						string root = metaDir.RootAttribute;
						if (root != string.Empty && !RootDefinedDirs.ContainsKey(root))
						{
							RootDefinedDirs.Add(root, metaDir);
						}
					}
				}
			}
		}

		/// <summary>
		/// enumAttType is handled on its own: its fields become data types. Every other enum is
		/// checked for ActionStringAttribute on the enum type itself.
		/// </summary>
		private void ReadCustomAttributesFromEnum(Type t)
		{
			if (t == typeof(enumAttType))
			{
				ReadDataTypesFromEnum(t);
			}
			else
			{
				foreach (object enumAttr in t.GetCustomAttributes(true))
				{
					if (enumAttr.GetType() == typeof(ActionStringAttribute))
					{
						MetaActionString ds = new MetaActionString(t, enumAttr);
						ActionStrings.Add(ds);
					}
				}
			}
		}

		/// <summary>
		/// Each field carrying DataTypeAttribute yields one MetaDataType with the field name, the
		/// attribute and the enum value read from the field.
		/// </summary>
		private void ReadDataTypesFromEnum(Type t)
		{
			foreach (FieldInfo f in t.GetFields())
			{
				foreach (Object attr in f.GetCustomAttributes(true))
				{
					if (attr.GetType() == typeof(DataTypeAttribute))
					{
						MetaDataType dataType = new MetaDataType(f.Name, attr, (enumAttType)f.GetValue(attr));
						DataTypes.Add(dataType);
					}
				}
			}
		}

		private List<MetaDataType> GetDataTypes(Assembly assembly)
		{
			List<MetaDataType> lijst = new List<MetaDataType>();

			IEnumerable<Type> types = assembly.GetTypes().Where(t => t.IsEnum);
			foreach (Type t in types)
			{
				if (t == typeof(enumAttType))
				{
					FieldInfo[] fields = t.GetFields();
					foreach (FieldInfo field in fields)
					{
					}
				}
			}
			return lijst;
		}

		/// <summary>
		/// Called once, from the constructor, after RootDefinedDirs is filled.
		/// </summary>
		private void ProcessDirs()
		{
			StandardDirs.Add(StartupPars.DataDir.ToLower());
			IEnumerable<string> dirList = RootDefinedDirs.Select(x => x.Value.Pad.ToLower());
			StandardDirs.AddRange(dirList);
			string p1 = Path.Combine(StartupPars.DataDir.ToLower(), "voorwerp");
			string p2 = Path.Combine(StartupPars.DataDir.ToLower(), "voorwerpen");
			StandardDirs.Add(p1);
			StandardDirs.Add(p2);
			StandardDirs.Add(StartupPars.TellerFuncsDir);
		}

		public static MetaAppInfo Create()
		{
			return new MetaAppInfo(); ;
		}

		/// <summary>
		/// Returns an empty string when either argument is empty or the key is unknown. For
		/// example, fileName "x.xml" and a key whose SubDir is "kaarten" give
		/// DataDir/kaarten/x.xml.
		/// </summary>
		public string GetRootDefinedPad(string fileName, string rootDefinedDirAttributeName)
		{
			string result = string.Empty;
			if (!string.IsNullOrEmpty(fileName) && !string.IsNullOrEmpty(rootDefinedDirAttributeName))
			{
				Dictionary<string, MetaRootDefinedDir> rootDefinedDirs = RootDefinedDirs;
				if (rootDefinedDirs.ContainsKey(rootDefinedDirAttributeName))
				{
					string rootDefinedDirKey = rootDefinedDirs[rootDefinedDirAttributeName].SubDir;
					result = Path.Combine(StartupPars.DataDir, rootDefinedDirKey, fileName);
				}
			}
			return result;
		}

		/// <summary>
		/// Reads the attribute's file name (or its default) and starts from DataDir plus that name.
		/// A directory rule then overrides this, in order of precedence: a directory found through
		/// an ancestor node (DirNodeName), a fixed DirName, then a registered root-defined dir.
		/// </summary>
		public string GetPad(XmlElement configNode, MetaAtribNode attrib)
		{
			string fileName = XmlHelper.GetStringAttribute(configNode, attrib.AttribuutName, attrib.DefaultValue);
			string padInDir = Path.Combine(StartupPars.DataDir, fileName);

			Dictionary<string, MetaRootDefinedDir> rootDefinedDirs = RootDefinedDirs;

			if (attrib.DirNodeName != string.Empty)
			{
				string dir = GetDir(configNode, attrib.Parent, attrib);
				padInDir = XmlHelper.GetPadInDir(configNode, attrib.AttribuutName, dir);
			}
			else if (attrib.DirName != string.Empty)
			{
				string dir = attrib.DirName;
				padInDir = XmlHelper.GetPadInDir(configNode, attrib.AttribuutName, dir);
			}
			else if (attrib.RootDefinedDirAttributeName != string.Empty && rootDefinedDirs.ContainsKey(attrib.RootDefinedDirAttributeName))
			{
				// Non-root elements let XmlHelper combine the element's attribute with the
				// root-defined SubDir. On the document element, the root attribute itself resolves
				// to the directory alone, and any other attribute resolves to that directory plus
				// the file name.
				if (configNode != configNode.OwnerDocument.DocumentElement)
				{
					string rootDefinedDirKey = rootDefinedDirs[attrib.RootDefinedDirAttributeName].SubDir;
					padInDir = XmlHelper.GetPadInDir(configNode, attrib.AttribuutName, rootDefinedDirKey, attrib.DefaultValue);
				}
				else
				{
					if (attrib.AttribuutName == attrib.RootDefinedDirAttributeName)
					{
						string rootDefinedDirKey = rootDefinedDirs[attrib.RootDefinedDirAttributeName].SubDir;
						padInDir = Path.Combine(StartupPars.DataDir, rootDefinedDirKey);
					}
					else
					{
						string rootDefinedDirKey = rootDefinedDirs[attrib.RootDefinedDirAttributeName].SubDir;
						padInDir = Path.Combine(Path.Combine(StartupPars.DataDir, rootDefinedDirKey), fileName);
					}
				}
			}
			return padInDir;
		}

		/// <summary>
		/// Uses the same precedence as GetPad but returns only the directory part. All root-defined
		/// branches yield the same SubDir, and the result is empty when no rule applies.
		/// </summary>
		public string GetSubDirForPad(XmlElement configNode, MetaAtribNode attrib)
		{
			string dir;
			Dictionary<string, MetaRootDefinedDir> rootDefinedDirs = RootDefinedDirs;
			if (attrib.DirNodeName != string.Empty)
			{
				dir = GetDir(configNode, attrib.Parent, attrib);
			}
			else if (attrib.DirName != string.Empty)
			{
				dir = attrib.DirName;
			}
			else if (attrib.RootDefinedDirAttributeName != string.Empty && rootDefinedDirs.ContainsKey(attrib.RootDefinedDirAttributeName))
			{
				if (configNode != configNode.OwnerDocument.DocumentElement)
				{
					dir = rootDefinedDirs[attrib.RootDefinedDirAttributeName].SubDir;
				}
				else
				{
					if (attrib.AttribuutName == attrib.RootDefinedDirAttributeName)
					{
						dir = rootDefinedDirs[attrib.RootDefinedDirAttributeName].SubDir;
					}
					else
					{
						dir = rootDefinedDirs[attrib.RootDefinedDirAttributeName].SubDir;
					}
				}
			}
			else
			{
				dir = string.Empty;
			}

			return dir;
		}

		/// <summary>
		/// Walks up the XML element and the meta node in step until a match is found. A match is a
		/// meta node whose NodeId equals DirNodeName and where either the element or the meta node
		/// has DirAttributeName. The element's value is used first, then the meta default; if both
		/// are empty, the search keeps climbing and dir stays empty unless a higher ancestor
		/// matches. Without both DirNodeName and DirAttributeName, DirName is returned unchanged.
		/// </summary>
		private string GetDir(XmlElement node, MetaConfigNode structNode, MetaAtribNode structAtt)
		{
			string dir = structAtt.DirName;

			if (structAtt.DirNodeName != string.Empty && structAtt.DirAttributeName != string.Empty)
			{
				bool found = false;
				XmlElement baseNode = node;

				for (MetaConfigNode baseStructNode = structNode; !found && baseNode != null && baseStructNode != null; baseNode = baseNode.ParentNode as XmlElement, baseStructNode = baseStructNode.Parent)
				{
					found = (baseStructNode.NodeId == structAtt.DirNodeName && baseNode.HasAttribute(structAtt.DirAttributeName)) || (baseStructNode.NodeId == structAtt.DirNodeName && baseStructNode.HasAttribuut(structAtt.DirAttributeName));
					if (found)
					{
						dir = XmlHelper.GetStringAttribute(baseNode, structAtt.DirAttributeName, string.Empty);
						if (dir == string.Empty)
						{
							dir = baseStructNode.GetAttribuut(structAtt.DirAttributeName).DefaultValue;
							if (dir == string.Empty)
							{
								found = false;
							}
						}
					}
				}
			}
			return dir;
		}

		/// <summary>
		/// Matches NodeName with plain string equality and starts at the root's children, so the
		/// root itself is never returned. Returns an empty list when ConfigRoot is null.
		/// </summary>
		public List<MetaConfigNode> GetNodesFromName(string name)
		{
			List<MetaConfigNode> lijst = new List<MetaConfigNode>();

			if (ConfigRoot != null)
			{
				DoGetNodesFromName(lijst, ConfigRoot, name);
			}
			return lijst;
		}

		public List<MetaConfigNode> GetConfigNodesFromNodeKey(string key)
		{
			return GetNodesFromNodeKey(ConfigRoot, key);
		}

		public List<MetaConfigNode> GetSettingNodesFromNodeKey(string key)
		{
			return GetNodesFromNodeKey(SettingsRoot, key);
		}

		/// <summary>
		/// An empty or null key gives an empty list without walking the tree.
		/// </summary>
		public List<MetaConfigNode> GetNodesFromNodeKey(MetaConfigNode root, string key)
		{
			List<MetaConfigNode> lijst = new List<MetaConfigNode>();

			if (!string.IsNullOrEmpty(key))
			{
				GetNodesFromKey(lijst, root, key);
			}
			return lijst;
		}

		public MetaConfigNode GetFirstConfigNodeFromKey(string key)
		{
			return GetFirstNodeFromNodeKey(ConfigRoot, key);
		}

		public MetaConfigNode GetFirstSettingNodeFromKey(string key)
		{
			return GetFirstNodeFromNodeKey(SettingsRoot, key);
		}

		/// <summary>
		/// Returns the first match in depth-first pre-order, or null for an empty key or no match.
		/// </summary>
		public MetaConfigNode GetFirstNodeFromNodeKey(MetaConfigNode root, string key)
		{
			MetaConfigNode result = null;

			if (!string.IsNullOrEmpty(key))
			{
				List<MetaConfigNode> lijst = new List<MetaConfigNode>();
				GetNodesFromKey(lijst, root, key);
				result = lijst.FirstOrDefault();
			}
			return result;
		}

		/// <summary>
		/// Pre-order recursion that compares with Lib.IsGelijk and includes the starting node
		/// itself. A null root yields nothing.
		/// </summary>
		private static void GetNodesFromKey(List<MetaConfigNode> resultSet, MetaConfigNode parentNode, string key)
		{
			if (parentNode != null)
			{
				if (Lib.IsGelijk(parentNode.NodeId, key))
				{
					resultSet.Add(parentNode);
				}
				foreach (MetaConfigNode childNode in parentNode.Children)
				{
					GetNodesFromKey(resultSet, childNode, key);
				}
			}
		}

		/// <summary>
		/// Expects ConfigRoot to be set, since the recursion reads its Attribs and Children
		/// directly.
		/// </summary>
		public List<MetaAtribNode> LeesAttribsFromDataType(enumAttType soort)
		{
			List<MetaAtribNode> lijst = new List<MetaAtribNode>();
			DoLeesAttribsFromDataType(lijst, ConfigRoot, soort);
			return lijst;
		}

		/// <summary>
		/// Prepends each ancestor's NodeName. For example, root "spel" with child "kaart" gives
		/// "/spel/kaart", and null gives an empty string.
		/// </summary>
		public string GetXPathFromMetaNode(MetaConfigNode node)
		{
			string path = string.Empty;
			for (MetaConfigNode curNode = node; curNode != null; curNode = curNode.Parent)
			{
				path = "/" + curNode.NodeName + path;
			}
			return path;
		}

		private static void DoLeesAttribsFromDataType(List<MetaAtribNode> outputLijst, MetaConfigNode curNode, enumAttType soort)
		{
			foreach (MetaAtribNode att in curNode.Attribs)
			{
				if (att.AttribuutType == soort)
				{
					outputLijst.Add(att);
				}
			}
			foreach (MetaConfigNode childNode in curNode.Children)
			{
				DoLeesAttribsFromDataType(outputLijst, childNode, soort);
			}
		}

		private void DoGetNodesFromName(List<MetaConfigNode> lijst, MetaConfigNode parentNode, string naam)
		{
			foreach (MetaConfigNode node in parentNode.Children)
			{
				if (node.NodeName == naam)
				{
					lijst.Add(node);
				}
				DoGetNodesFromName(lijst, node, naam);
			}
		}

		/// <summary>
		/// Each read returns a new list sorted by ascending Volgnummer.
		/// </summary>
		public List<MetaVersie> VersiesSpelDeel
		{
			get { return _versies.Where(x => x.IsSpelSpecifiek).OrderBy(y => y.Volgnummer).ToList(); }
		}

		public List<MetaVersie> VersiesBasisDeel
		{
			get { return _versies.Where(x => !x.IsSpelSpecifiek).OrderBy(y => y.Volgnummer).ToList(); }
		}

		public string SpelVersieDate
		{
			get { return GetVersieDatum(true); }
		}

		public string SpelVersieNummer
		{
			get { return GetVersieNummer(true); }
		}

		public string AlgemeenVersieDate
		{
			get { return GetVersieDatum(false); }
		}

		public string AlgemeenVersieNumber
		{
			get { return GetVersieNummer(false); }
		}

		public string FullVersionDesc
		{
			get { return GetFullVersionDesc(SpelVersieNummer, SpelVersieDate, AlgemeenVersieNumber, AlgemeenVersieDate); }
		}

		public string EvaluatieVersieString
		{
			get { return GetEvaluatieVersie(SpelVersieNummer, AlgemeenVersieNumber); }
		}

		/// <summary>
		/// Empty parts are left out, and the base date appears only when a base version is present.
		/// For example, ("2.1", "d1", "1.4", "") gives "2.1 (d1) / 1.4".
		/// </summary>
		public static string GetFullVersionDesc(string spelVersie, string datumSpelVersie, string basisVersie, string datumBasisVersie)
		{
			string fullVersionDesc = string.IsNullOrEmpty(spelVersie) ? string.Empty : spelVersie;
			if (!string.IsNullOrEmpty(datumSpelVersie))
			{
				fullVersionDesc += " (" + datumSpelVersie + ")";
			}
			if (!string.IsNullOrEmpty(basisVersie))
			{
				fullVersionDesc += " / " + basisVersie;
				if (!string.IsNullOrEmpty(datumBasisVersie))
				{
					fullVersionDesc += " (" + datumBasisVersie + ")";
				}
			}
			return fullVersionDesc;
		}

		/// <summary>
		/// Joins the two versions with '|'; SplitsEvaluatieVersie splits them back apart. For
		/// example, "2.1" and "1.4" give "2.1|1.4".
		/// </summary>
		public static string GetEvaluatieVersie(string spelVersie, string basisVersie)
		{
			return spelVersie + "|" + basisVersie;
		}

		/// <summary>
		/// Always returns two entries. Null, empty or missing parts become "" through the fallback
		/// passed to Lib.GetItemFromIndex.
		/// </summary>
		public static string[] SplitsEvaluatieVersie(string versieString)
		{
			string[] versies = {string.Empty, string.Empty};
			if (!string.IsNullOrEmpty(versieString))
			{
				string[] s = versieString.Split(new [] {'|'});
				versies[0] = Lib.GetItemFromIndex(s, 0, "");
				versies[1] = Lib.GetItemFromIndex(s, 1, "");
			}
			return versies;
		}

		/// <summary>
		/// Takes the Datum of the record with the highest Volgnummer in the chosen set, or "" when
		/// that set is empty.
		/// </summary>
		private string GetVersieDatum(bool isSpelSpecifiek)
		{
			string result = "";
			MetaVersie datumMetaVersie = _versies.Where(p => p.IsSpelSpecifiek == isSpelSpecifiek).OrderBy(x => x.Volgnummer).LastOrDefault();
			if (datumMetaVersie != null)
			{
				result = datumMetaVersie.Datum;
			}
			return result;
		}

		/// <summary>
		/// Same selection as GetVersieDatum but returns the Versie field.
		/// </summary>
		private string GetVersieNummer(bool isSpelSpecifiek)
		{
			string result = "";
			MetaVersie nummerMetaVersie = _versies.Where(p => p.IsSpelSpecifiek == isSpelSpecifiek).OrderBy(x => x.Volgnummer).LastOrDefault();
			if (nummerMetaVersie != null)
			{
				result = nummerMetaVersie.Versie;
			}
			return result;
		}
	}
}
