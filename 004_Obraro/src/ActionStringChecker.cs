/*
 * Checks an action-string attribute value against its metadata and returns the first problem found
 * as a message, or an empty string when the value passes. Check first runs the bracket test, which
 * reports its own error through data.CreateError. It then parses the string and checks each item
 * in order: the key exists, the parsed item matches that key, the parameter count is in range,
 * non-path parameters have the right data type, and path parameters resolve. Checking stops at the
 * first message, so later items are never examined.
 */
using System.Linq;
using System.Xml;
using System;

namespace Obraro
{
	public static class ActionStringChecker
	{
		/// <param name="sourceString">De te onderzoeken actionstring</param>
		/// <param name="meta">De metadata van de actionstring.</param>
		/// <param name="node">xml-node waar het attribuut aan hangt</param>
		/// <param name="attrib">Meta data van het attribuut</param>
		public static string Check(string sourceString, MetaActionString meta, CheckData data, XmlElement node, MetaAtribNode attrib)
		{
			// Stays empty when meta is null or sourceString is empty, so those inputs count as
			// valid.
			string result = string.Empty;
			if(meta != null)
			{
				// If the bracket test fails, it has already recorded its own error, the block is
				// skipped and Check returns an empty string.
				if(!string.IsNullOrEmpty(sourceString) && CheckActionStringHaakjes(sourceString, meta, data, node, attrib))
				{
					var actString = ActionString.Create(sourceString, meta.EnumType);
					// The raw item strings come from a separate split of the source string, and
					// are matched to actString.Items by position in CheckItemGeparsed.
					var itemStrings = ActionString.SplitInItemStrings(sourceString).ToArray();
					// With HasSingleKeyWord, a value such as "A(1)|B" yields two item strings and
					// is rejected before any key is checked.
					if(itemStrings.Count() > 1 && meta.HasSingleKeyWord)
					{
                        result = "Maximum aantal keywords = 1. Gevonden: " + string.Join(",", actString.Items.Select(x => x.ActionKey)) +
                            ".";
					}
					else
					{
						// Starts at -1 because the loop increments first, so the first item gets
						// index 0, which ItemDesc shows as "1e actie".
						int count = -1;
						foreach(string actionItemString in itemStrings)
						{
							count++;
							string key = ActionString.GetKeyFromItemString(actionItemString);
							if(!meta.CheckKeyExist(key))
								result = ItemDesc(count) + "Onbekende key: '" + actionItemString + "'.";
							else if(!CheckItemGeparsed(actString, key, count))
								result = ItemDesc(count) + "Parsen van '" + actionItemString + "' lijkt mislukt.";
							else
							{
								var itemMeta = meta.GetKeyWord(key);
								// Indexing by count is within range here because CheckItemGeparsed
								// has confirmed count < Items.Count().
								var actionItem = actString.Items[count];
								if(!CheckMinParAantal(actionItem, itemMeta))
									result = ItemDesc(count) + "Te weinig parameters in:  " + actionItemString;
								else if(!CheckMaxParAantal(actionItem, itemMeta))
									result = ItemDesc(count) + "Te veel parameters in:  " + actionItemString;
								else
								{
									if(string.IsNullOrEmpty(result))
										result = DoCheckDataTypenParameters(actionItem, itemMeta, data, node, attrib);
									// Paths are only checked once every data-type test for this
									// item has passed.
									if(string.IsNullOrEmpty(result))
										result = DoCheckPadenParameters(actionItem, itemMeta, data, node);
								}
							}
							// Returns at most one message because the loop exits at the first
							// failure.
							if(result != string.Empty)
								break;
						}
					}
				}
			}
			return result;
		}

		/// <summary>
		/// Splits the value on '|' and, for each part, compares the total number of '(' and ')'
		/// characters; nesting order is not checked. A part that contains '(' must also end with
		/// ')' once trailing spaces are trimmed. For example, "Go(a)|Stop" passes, and "Go(a)x"
		/// fails. The first failing part is reported through data.CreateError with severity Error,
		/// and false is returned.
		/// </summary>
		static bool CheckActionStringHaakjes(string sourceString, MetaActionString meta, CheckData data, XmlElement node, MetaAtribNode attrib)
		{
			bool result = true;
			if(!string.IsNullOrEmpty(sourceString))
			{
				string[] substrings = sourceString.Split('|');
				foreach(string substring in substrings)
				{
					int numberOfOpenedBrackets = substring.Where(x => x == '(').Count();
					int numberOfClosedBrackets = substring.Where(x => x == ')').Count();
					if(numberOfOpenedBrackets != numberOfClosedBrackets)
					{
						string message = "Het aantal '('-haakjes en ')'-haakjes in de substring " + Lib.Kootjes(substring) + " is niet gelijk.";
						data.CreateError(node, attrib, message, sourceString, enumSeverity.Error);
						result = false;
						break;
					}
					else
					{
						int index = substring.IndexOf("(");
						if(index > -1)
						{
                            // Only spaces are trimmed; trimmed is never empty because the part
                            // contains '('.
                            string trimmed = substring.TrimEnd(' ');
							result = result && trimmed[trimmed.Length - 1] == ')';
							if(!result)
							{
								string message = "De substring " + Lib.Kootjes(substring) + " eindigt niet met een ')'";
								data.CreateError(node, attrib, message, sourceString, enumSeverity.Error);
								break;
							}
						}
					}
				}
			}
			return result;
		}

		/// <summary>
		/// Converts zero-based indexes to ordinal labels, e.g. ItemDesc(0) gives "1e actie: " and
		/// ParDesc(0, 2) gives "1e keyword, 3e parameter: ".
		/// </summary>
		public static string ItemDesc(int index) { return (1 + index) + "e actie: "; }
		public static string ParDesc(int itemIndex, int parIndex) { return (1 + itemIndex) + "e keyword, " + (1 + parIndex) + "e parameter: "; }

		/// <summary>
		/// Fails when fewer items were parsed than strings were split, or when the parsed key at
		/// that position differs, ignoring case.
		/// </summary>
		static bool CheckItemGeparsed(ActionString actionString, string key, int itemIndex)
		{
			bool result = itemIndex < actionString.Items.Count();
			if(result)
				result = (string.Compare(actionString.Items[itemIndex].ActionKey, key, true) == 0);
			return result;
		}
		static bool CheckMinParAantal(ActionStringItem item, MetaActionStringKeyWord meta)
		{
			return item.Pars.Count() >= meta.MinAantalPars;
		}
		static bool CheckMaxParAantal(ActionStringItem item, MetaActionStringKeyWord meta)
		{
			// The upper limit is the number of declared parameters.
			return item.Pars.Count() <= meta.Parameters.Count();
		}

		/// <summary>
		/// Walks only the positions that are both declared and supplied. With 3 declared and 2
		/// given, indexes 0 and 1 are checked. Path parameters are skipped here and handled by
		/// DoCheckPadenParameters.
		/// </summary>
		static string DoCheckDataTypenParameters(ActionStringItem actieItem, MetaActionStringKeyWord itemMeta, CheckData data, XmlElement node, MetaAtribNode attrib)
		{
			string result = string.Empty;
			int index = -1;
			int max = Math.Min(itemMeta.Parameters.Count(), actieItem.Pars.Count());
			while(index < max - 1)
			{
				index++;
				MetaActionStringPar actionStringParMeta = itemMeta.Parameters[index];
				ActionStringPar actionStringPar = actieItem.Pars[index];
				if(actionStringParMeta.PadSoort == enumPadSoort.Geen)
				{
					if(!CheckParDataType(actionStringPar, actionStringParMeta, data, node, attrib))
						result = ParDesc(actieItem.Index, index) + "Parameterwaarde '" + actionStringPar.Waarde + "' is geen " + actionStringParMeta.DataType.ToString() + ".";
				}
				if(result != string.Empty)
					break;
			}
			return result;
		}

		/// <summary>
		/// Walks every declared parameter, including missing ones, which get their DefaultValue
		/// through GetParValue. Only path parameters are tested.
		/// </summary>
		static string DoCheckPadenParameters(ActionStringItem actieItem, MetaActionStringKeyWord itemMeta, CheckData data, XmlNode node)
		{
			string result = string.Empty;
			int index = -1;
			int max = itemMeta.Parameters.Count();
			while(result == string.Empty && index < max - 1)
			{
				index++;
				var parMeta = itemMeta.Parameters[index];
				string parValue = actieItem.GetParValue(index, parMeta.DefaultValue);
				if(parMeta.PadSoort != enumPadSoort.Geen)
				{
					if(!TestPad(parValue, parMeta, data, node))
					{
						// Labels the value as supplied or defaulted. With 2 supplied parameters,
						// index 2 gives "Default".
						string bron = index <= actieItem.Pars.Count() - 1 ? "Opgegeven" : "Default"; 
						result = ParDesc(actieItem.Index, index) + bron + " (" + parMeta.PadSoort.ToString() + "-)waarde '" + parValue + "'niet gevonden.";
					}
				}
			}
			return result;
		}

		/// <summary>
		/// For popupimagecall, tellerID and tellerveld, ConfigChecker reports any problem through
		/// data and this method still returns true. The file, dir and fileofdir types also return
		/// true here.
		/// </summary>
		static bool CheckParDataType(ActionStringPar par, MetaActionStringPar meta, CheckData data, XmlElement node, MetaAtribNode attrib)
		{
			bool result = true;
			if(meta.DataType == enumActionStringDataType.boolean)
				result = XmlHelper.IsBool(par.Waarde);
			else if(meta.DataType == enumActionStringDataType.decimaal)
				result = XmlHelper.IsDouble(par.Waarde);
			else if(meta.DataType == enumActionStringDataType.integer)
				result = XmlHelper.IsInt(par.Waarde);
			else if(meta.DataType == enumActionStringDataType.tekst)
				result = true;
			else if(meta.DataType == enumActionStringDataType.lijst)
				result = TestLijstItem(par.Waarde, meta.Opties);
			else if(meta.DataType == enumActionStringDataType.geluidcode)
			{
				// Sound codes are looked up from the document root, not from the current node.
				XmlElement root = XmlHelper.GetRootNode(node);
				result = DefGeluid.GetGeluidNode(root, par.Waarde) != null;
			}
			else if(meta.DataType == enumActionStringDataType.file)
				; //hier wordt niet het bestand gechecked, dit is het DIR-pad. het bestand moet toch door het prog gemaakt worden
			else if(meta.DataType == enumActionStringDataType.dir)
				; //wordt in andere pad-methode gecheckt
			else if(meta.DataType == enumActionStringDataType.fileofdir)
				; //wordt in andere pad-methode gecheckt
			else if(meta.DataType == enumActionStringDataType.popupimagecall)
				ConfigChecker.CheckPopUpImageCall(par.Waarde, node, attrib, data);
			else if(meta.DataType == enumActionStringDataType.tellerID)
				ConfigChecker.CheckTellerId(par.Waarde, node, attrib, data);
			else if(meta.DataType == enumActionStringDataType.tellerveld)
				ConfigChecker.CheckTellerVeld(par.Waarde, node, attrib, data);
			return result;
		}

		/// <summary>
		/// A null option list rejects every value; matching ignores case.
		/// </summary>
		static bool TestLijstItem(string lijstItem, string[] opties)
		{
			bool result = false;
			if(opties != null)
				result = opties.Contains(lijstItem, StringComparer.OrdinalIgnoreCase);
			return result;
		}

		static bool TestPad(string fileOfDir, MetaActionStringPar meta, CheckData data, XmlNode node)
		{
			string pad = GetPad(fileOfDir, meta, data, node);
			return ConfigChecker.TestPad(pad, meta.PadSoort, data);
		}

		/// <summary>
		/// Picks the directory in rising priority. It starts with VasteDir, then takes the node's
		/// attribute named by DirAttrib (keeping VasteDir when that attribute is absent). Finally,
		/// the SubDir of the RootDefinedDirs entry named by RootDirAttrib wins when that entry
		/// exists.
		/// </summary>
		static string GetPad(string fileofdir, MetaActionStringPar meta, CheckData data, XmlNode node)
		{
			string dir = meta.VasteDir;
			if(meta.DirAttrib != string.Empty)
				dir = XmlHelper.GetStringAttribute(node, meta.DirAttrib, dir);
            string rootDirName = meta.RootDirAttrib;
            if(!string.IsNullOrEmpty(rootDirName))
            {
                if(data.AppInfo.RootDefinedDirs.ContainsKey(rootDirName))
                    dir = data.AppInfo.RootDefinedDirs[rootDirName].SubDir;
            }

			return XmlHelper.GetPadInDir(fileofdir, dir);
		}

	}
}
