/*
 * Parses and builds pipe-separated action strings whose items are enum member names with optional
 * comma-separated parameters in parentheses, such as "ON(3,100,50)|OFF". ActionString.Create
 * splits the text on "|" and passes each piece to ActionStringItem.Create. That method resolves
 * the name against the enum type, drops names that do not resolve and the enum's lowest member,
 * and turns the parameters into ActionStringPar objects. ToString on the list and on items
 * rebuilds text from the resolved keys and trimmed parameters, so a round trip normalizes spacing
 * and leaves out rejected items. Static helpers such as Concat, AddActie and RemoveActie edit
 * action strings directly, and typed getters convert parameter text through XmlHelper using caller
 * defaults.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Globalization;

namespace Obraro
{

    /// <summary>
    /// class die een string met in enum waardes omzet in een gestructureerde lijst
    /// Sensor(1|2)|MC1(3|4)|MC2(5|6)|MC3(7|8)|MC4(9|10) -> List<ActionStringItem> = (nummer, naam, waarde)
    /// </summary>
    public class ActionString : IWisbaar
    {

        /// <summary>
        /// The enum type that every item name is resolved against; it is fixed at creation and is
        /// also the source of Naam.
        /// </summary>
        public Type EnumType { get; private set; }
        /// <summary>
        /// Parsed items in source order; it holds only items that ActionStringItem.Create accepted,
        /// and it is filled by Create after construction.
        /// </summary>
        public List<ActionStringItem> Items { get; private set; }

        /// <summary>
        /// Private constructor, aanmaken gaat via de Create factories
        /// </summary>
        private ActionString(string actionString, Type enumType)
        {
            // The source text is not stored here; items are added afterwards by Create(string,
            // Type), so a bare instance starts empty, which the forceNotNull factory relies on.
            EnumType = enumType;
            Items = new List<ActionStringItem>();
        }

        /// <summary>
        /// opruimen
        /// </summary>
        public void Vernietig()
        {
            // Hands the item list to Wisser.RuimopLijst for cleanup, as part of IWisbaar.
            Wisser.RuimopLijst(Items);
        }

        /// <summary>
        /// Kijkt alleen naar Naam deel, niet verder om het gevoel van een ActionString te behouden
        /// </summary>
        public bool ItemBestaat(string keyword)
        {
            // Compares only ActionKey and ignores parameters, so an item "MC1(5)" counts as
            // present for keyword "MC1".
            return Items.FirstOrDefault(x => Lib.IsGelijk(x.ActionKey, keyword)) != null;
        }

        /// <summary>
        /// The enum type name with a leading "enum" removed in any letter case, so "EnumSensor"
        /// gives "Sensor". A name of exactly four letters such as "Enum" stays as it is, because
        /// the length must exceed 4. Empty when EnumType is null.
        /// </summary>
        public string Naam
        {
            get
            {
                string waarde = string.Empty;
                if (EnumType != null)
                {
                    waarde = EnumType.Name;
                    if (waarde.Length > 4)
                        if (waarde.Substring(0, 4).ToLower() == "enum")
                            waarde = waarde.Substring(4);
                }
                return waarde;
            }
        }

        /// <summary>
        /// vervangt niet terug naar original
        /// </summary>
        public override string ToString()
        {
            // Joins the items with "|" and adds no leading or trailing separator; parameters come
            // back trimmed and rejected items are absent, so the result can differ from the parsed
            // source.
            var sourceString = string.Empty;
            foreach (var item in Items)
            {
                var itemString = item.ToString();
                if (sourceString.Length > 0)
                    sourceString += "|";
                sourceString += itemString;
            }
            return sourceString;
        }
        /// <summary>
        /// geeft het laatste item met deze waarde
        /// </summary>
        public ActionStringItem GetLastItem<T>(T value) where T : struct, IConvertible
        {
            // The value is converted to a 16-bit integer before it is compared with ActionValue;
            // returns the last match in list order, or null when nothing matches.
            var result = Items.LastOrDefault(x => x.ActionValue == value.ToInt16(CultureInfo.InvariantCulture));
            return result;
        }



        #region -- Create: Factories ----------------------------------------
        public static ActionString Create<T>(string sourceString) where T : struct, IConvertible
        {
            return Create(sourceString, typeof(T));
        }

        public static ActionString Create<T>(string sourceString, bool forceNotNull) where T : struct, IConvertible
        {
            // Create returns null when the source is null or T is not an enum.
            var a = Create(sourceString, typeof(T));
            // With forceNotNull the caller gets an empty ActionString instead of null, so Items
            // and Naam can be used without a null check.
            if ((a == null) && (forceNotNull))
                a = new ActionString(string.Empty, typeof(T));
            return a;
        }


        public static ActionString Create(string sourceString, Type enumType)
        {
            ActionString result = null;
            // Gives null for a null source or type and for a non-enum type; an empty source still
            // gives an instance with no items.
            if ((enumType != null) && (sourceString != null))
                if (enumType.IsEnum)
                {
                    result = new ActionString(sourceString, enumType);
                    var items = GetItems(sourceString, enumType);
                    result.Items.AddRange(items);
                }
            return result;
        }
        #endregion

        #region --Hulpmethodes Create------------------------------------------
        private static List<ActionStringItem> GetItems(string sourceString, Type enumType)
        {
            var result = new List<ActionStringItem>();
            var items = SplitInItemStrings(sourceString);
            // The index only advances for accepted items, so positions stay consecutive:
            // "On|Bogus|Off" gives On index 0 and Off index 1 when Bogus does not resolve.
            int index = 0;
            foreach (string item in items)
            {
                var aktieItem = ActionStringItem.Create(index, item, enumType);
                if (aktieItem != null)
                {
                    index++;
                    result.Add(aktieItem);// maar niet null
                }
            }
            return result;
        }

        /// <summary>
        /// gescheidt door | teken
        /// </summary>
        public static List<string> SplitInItemStrings(string sourceString)
        {
            var result = new List<string>();
            if (!string.IsNullOrEmpty(sourceString))
            {
                // The split is plain, so a "|" inside parentheses also ends an item.
                string[] substrings = sourceString.Split('|');
                // Pieces are trimmed and empty ones dropped, so " A | |B|" yields "A" and "B".
                var items = substrings.Select(p => p.Trim()).Where(x => !string.IsNullOrEmpty(x));
                result.AddRange(items);
            }
            return result;
        }
        #endregion

        /// <summary>
        /// Geeft het naam deel van een item string, zonder de parameters tussen haakjes
        /// </summary>
        public static string GetKeyFromItemString(string itemString)
        {
            var result = string.Empty;
            if (!string.IsNullOrEmpty(itemString))
            {
                // "ON(3,100,50)" returns "ON"; unlike the item parser, this does not check the
                // name against any enum.
                result = itemString;
                if (result.Contains("("))
                    result = result.Substring(0, result.IndexOf("("));
                result = result.Trim();
            }
            return result;
        }

        /// <summary>
        /// Combineerd hier de beide actiestrings, het vorige deel heeft prioriteit
        /// </summary>
        public static string Concat(string actieString1, string actieString2)
        {
            string sourceString = string.Empty;
            // Null or empty parts are skipped so no stray separator appears: Concat(null, "B")
            // gives "B" and Concat("A", "B") gives "A|B".
            if (!string.IsNullOrEmpty(actieString1))
                sourceString = actieString1;
            if (!string.IsNullOrEmpty(actieString2))
            {
                if (sourceString.Length > 0)
                    sourceString += "|";
                sourceString += actieString2;
            }
            return sourceString;
        }

        /// <summary>
        /// Neemt eerst het begindeelt, verdere items worden toegveoegd
        /// </summary>
        public static string AddActie<T>(string actieString, T key, string[] parLijst = null) where T : struct, IConvertible
        {
            string itemString = GetItemString(key, parLijst);
            // actieString must not be null, because its Length is read; an empty one yields just
            // the new item, and AddActie("A", ON, {"3","100"}) gives "A|ON(3,100)".
            string resultActieString = actieString + 
                (actieString.Length > 0 ? "|" : "") + 
                itemString;
            return resultActieString;
        }

        /// <summary>
        /// Returns string zoals: ON(3,100,50)
        /// </summary>
        public static string GetItemString<T>(T key, string[] parLijst) where T : struct, IConvertible
        {
            // The key's ToString becomes the item name; a null or empty parLijst gives the bare
            // name without parentheses.
            string itemString = key.ToString();
            if ((parLijst != null) && (parLijst.Count() > 0))
            {
                itemString += "(";
                int count = -1;
                foreach (string par in parLijst)
                {
                    count++;
                    if (count > 0)
                        itemString += ",";
                    itemString += par;
                }
                itemString += ")";
            }
            return itemString;
        }



        /// <summary>
        /// Haal alle equivalent i.p.v. alleen de eerste uit de string op basis van waarde. 
        /// T Moet hetzelfde type als de eigen inliggende type zijn, anders raar enzo
        /// </summary>
        public static string RemoveActie<T>(string actieString, T key) where T : struct, IConvertible
        {
            string sourceString = actieString;
            if (actieString != null)
            {
                // The string is parsed with T, so items whose names do not resolve in T are also
                // missing from the result, not only the removed key.
                var klas = Create<T>(actieString);
                if (klas != null)
                {
                    // Lib.GetEnumValue gets int.MinValue as its fallback; items are matched by
                    // numeric value, so every occurrence with that value is removed, whatever its
                    // parameters.
                    int actionValue = Lib.GetEnumValue(key, int.MinValue);
                    // Matches are copied to an array first, because removing from Items while the
                    // Where query still enumerates it would throw InvalidOperationException.
                    ActionStringItem[] items = klas.Items.Where(x => x.ActionValue == actionValue).ToArray();
                    foreach (var item in items)
                        klas.Items.Remove(item);
                    // The result is rebuilt by ToString; when T is not an enum the input comes
                    // back unchanged, and a null input returns null.
                    sourceString = klas.ToString();
                }
            }
            return sourceString;
        }

    }



    /// <summary>
    /// is een item van een actie string dus een deel: MC(99)
    /// </summary>
    public class ActionStringItem
    {
        /// <summary>
        /// Position among the accepted items of the owning list, assigned by ActionString.GetItems.
        /// </summary>
        public int Index { get; private set; }
        /// <summary>
        /// Integer value of the resolved enum member, used by GetLastItem, ValueIs and RemoveActie
        /// for matching.
        /// </summary>
        public int ActionValue { get; private set; }
        /// <summary>
        /// The name as returned by the enum name lookup, not the raw source text.
        /// </summary>
        public string ActionKey { get; private set; }
        public Type ActionType { get; private set; }
        public List<ActionStringPar> Pars { get; private set; }

        private ActionStringItem(int index, Type actionType, string key, int value)
        {
            Index = index;
            ActionType = actionType;
            ActionKey = key;
            ActionValue = value;
            Pars = new List<ActionStringPar>();
        }

        public override string ToString()
        {
            // Writes the key and, if there are parameters, their values comma-separated in
            // parentheses, such as "ON(3,100,50)".
            var itemString = ActionKey;
            if (Pars.Count() > 0)
            {
                itemString += "(";
                int count = -1;
                foreach (var par in Pars)
                {
                    count++;
                    if (count > 0)
                        itemString += ",";
                    itemString += par.ToString();
                }
                itemString += ")";
            }
            return itemString;
        }

        public string GetParValue(int index, string defaultValue)
        {
            string result = defaultValue;
            // A position past the end returns defaultValue; the index must not be negative,
            // because the list indexer throws for that.
            if (index < Pars.Count())
                result = Pars[index].Waarde;
            return result;
        }

        public double GetDoubleParValue(int index, double defaultValue)
        {
            // A missing parameter becomes an empty string, which the converter receives together
            // with the caller's default.
            string parValue = GetParValue(index, string.Empty);
            return XmlHelper.GetDoubleValue(parValue, defaultValue);
        }

        public int GetIntParValue(int index, int defaultValue)
        {
            string parValue = GetParValue(index, string.Empty);
            return XmlHelper.GetIntValue(parValue, defaultValue);
        }

        public bool GetBoolParValue(int index, bool defaultValue)
        {
            string parValue = GetParValue(index, string.Empty);
            return XmlHelper.GetBoolValue(parValue, defaultValue);
        }

        public T GetEnumParValue<T>(int index, T defaultValue) where T : struct, IConvertible
        {
            string parValue = GetParValue(index, string.Empty);
            return Lib.GetEnumValueFromString(parValue, defaultValue);
        }

        public static ActionStringItem Create(int index, string itemString, Type enumType)
        {
            ActionStringItem result = null;
            // Returns null unless every step succeeds: a non-empty string, a name that resolves in
            // the enum, a value other than the int.MinValue sentinel, and a value unequal to the
            // enum's lowest member.
            if (!string.IsNullOrEmpty(itemString) && (enumType != null))
            {
                string keyFromString = GetNameFromItemString(enumType, itemString);
                if (keyFromString != string.Empty)
                {
                    int waarde = Lib.GetEnumValueFromString(enumType, keyFromString, int.MinValue);
                    if (waarde != int.MinValue)
                    {
                        int nullValue = GetMinValueOfEnum(enumType, int.MinValue);// normaal gesproken wel ok
                        if (nullValue != int.MinValue)
                        {
                            // Items naming the lowest enum value are rejected: for an enum with
                            // None=0 and On=1, "None" gives null, while "On(3)" gives an item with
                            // value 1 and one parameter "3".
                            if (waarde.ToString() != nullValue.ToString())
                            {
                                result = new ActionStringItem(index, enumType, keyFromString, waarde);
                                List<ActionStringPar> parlijst = GetPars(itemString);
                                result.Pars.AddRange(parlijst);
                            }
                        }
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// checked 'value is'. Scheelt veel en werkt met extensions gemakkelijker
        /// Tenminste als het een enum is
        /// </summary>
        public bool ValueIs<T>(T enumValue) where T : struct, IConvertible
        {
            // False for a non-enum T; otherwise compares ActionValue with the value converted to a
            // 32-bit integer.
            bool result = false;
            if (typeof(T).IsEnum)
                result = ActionValue == enumValue.ToInt32(CultureInfo.InvariantCulture);
            return result;
        }

        #region Hulpmethodes --------------------------------------------
        /// <summary>
        /// geeft de naam terug van de gekoppelde actie
        /// </summary>
        private static string GetNameFromItemString(Type enumType, string itemString)
        {
            string result = string.Empty;
            if (!string.IsNullOrEmpty(itemString))
            {
                // Everything before the first "(" is the name; after trimming,
                // Lib.GetEnumNameFromCaseInsensitiveKey maps it onto the enum, and Create treats
                // an empty result as an unknown name.
                result = itemString;
                if (result.Contains("("))
                    result = result.Substring(0, result.IndexOf("("));
                result = result.Trim();
                result = Lib.GetEnumNameFromCaseInsensitiveKey(enumType, result);
            }
            return result;
        }


        private static int GetMinValueOfEnum(Type enumType, int defaultValue)
        {
            int result = defaultValue;
            if ((enumType != null) && enumType.IsEnum)
                if (enumType.IsEnum)
                {
                    // Unboxing through Cast<int> needs an int-backed enum; any other underlying
                    // type throws InvalidCastException here.
                    var values = Enum.GetValues(enumType).Cast<int>();
                    result = values.Min();
                }
            return result;
        }


        /// <summary>
        /// Geeft voor elke parameter een ActionPar item
        /// </summary>
        public static List<ActionStringPar> GetPars(string itemString)
        {
            // Stays empty for a null string, or when the first "(" does not come before the first
            // ")", as in "FL" or "FL)1(".
            var result = new List<ActionStringPar>();

            // itemstring: FL(1) 
            if (itemString != null)
            {
                // nagaan of er haakjes in staan en haakje open staat voor haakje sluit (vanwege string.substring)
                if (itemString.Contains("(") && itemString.Contains(")") && 
                    itemString.IndexOf('(') < itemString.IndexOf(')'))
                {
                    // Splitting on both parentheses makes element 1 the text between the first "("
                    // and the next parenthesis. So "FL( 1, 2 )" gives "1" and "2" with ParIndex 0
                    // and 1, while "FL()" gives one parameter with an empty value.
                    var itemActual = itemString.Split('(', ')')[1];

                    string[] parenValue = itemActual.Split(',');
                    int index = -1;
                    foreach (var pv in parenValue)
                    {
                        index++;
                        var par = pv.Trim();
                        var actionpar = new ActionStringPar(index, par);
                        result.Add(actionpar);
                    }
                }
            }
            return result;
        }
        #endregion
    }

    public class ActionStringPar
    {
        /// <summary>
        /// Zero-based position within the item's parameter list, set by GetPars.
        /// </summary>
        public int ParIndex { get; private set; }
        /// <summary>
        /// The parameter text, already trimmed by GetPars.
        /// </summary>
        public string Waarde { get; private set; }

        public ActionStringPar(int index, string value)
        {
            ParIndex = index;
            Waarde = value;
        }

        public override string ToString()
        {
            return Waarde;
        }

        public int IntWaarde(int defaultValue)
        {
            // The typed conversions hand Waarde and the caller's default to XmlHelper.
            return XmlHelper.GetIntValue(Waarde, defaultValue);
        }

        public double DoubleWaarde(double defaultValue)
        {
            return XmlHelper.GetDoubleValue(Waarde, defaultValue);
        }

        public bool BoolWaarde(bool defaultValue)
        {
            return XmlHelper.GetBoolValue(Waarde, defaultValue);
        }

        public string FilePadWaarde()
        {
            // Same as FilePadInDirWaarde with an empty directory name.
            return XmlHelper.GetPadInDir(Waarde, string.Empty);
        }

        public string FilePadInDirWaarde(string dirNaam)
        {
            return XmlHelper.GetPadInDir(Waarde, dirNaam);
        }


    }




}
