/*
 * Builds a short version text for an assembly from custom attributes found on its classes.
 * GetVersieString asks GetVersieLijst for records, and GetVersieLijst scans the attributes of
 * every class type. Each attribute whose type name matches one of two names has its named fields
 * or properties read by reflection into a MetaVersie. GetVersieString then keeps the entry with
 * the highest Volgnummer of each kind and joins the two as "Versie (Datum)" with " / " between
 * them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace ObmeVia
{
    public class VersionInventor
    {
        /// <summary>
        /// Attributes are matched on their simple type name only, so an attribute class with this
        /// name in any namespace counts, and this code needs no reference to the attribute type.
        /// </summary>
        private const string cVersieSpelDeelAttribute = "VersieSpelDeelAttribute";
        private const string cVersieBasisDeelAttribute = "VersieBasisDeelAttribute";
        /// <summary>
        /// These are the exact public member names that GetParValue looks up on each attribute,
        /// first as a field and then as a property.
        /// </summary>
        public const string cparVersie = "Versie";
        public const string cparDatum = "Datum";
        public const string cparOmschrijving = "Omschrijving";
        public const string cparVolgnummer = "Volgnummer";
        public const string cparSpel = "Spel";

        public static string GetVersieString(Assembly a)
        {
            string msg = string.Empty;

            // An exception from any step, including a.GetTypes() inside GetVersieLijst, is caught
            // here. If it happens before msg is built, the result is an empty string.
            try
            {
                List<MetaVersie> versieLijst = GetVersieLijst(a);
                // An empty list gives an empty string. A non-empty list always yields at least " /
                // ", even when one kind has no entry, so only basis entries give " / Versie
                // (Datum)".
                if (versieLijst.Count > 0)
                {
                    // OrderBy is a stable sort, so among entries with equal Volgnummer,
                    // LastOrDefault takes the one found last during the scan. An unparsable
                    // Volgnummer counts as 0.
                    MetaVersie metaVersie = versieLijst.Where(x => x.IsSpelSpecifiek).OrderBy(o => o.Volgnummer).LastOrDefault();
                    if (metaVersie != null)
                    {
                        msg = msg + metaVersie.Versie + " (" + metaVersie.Datum + ")";
                    }
                    msg = msg + " / ";
                    metaVersie = versieLijst.Where(x => !x.IsSpelSpecifiek).OrderBy(o => o.Volgnummer).LastOrDefault();
                    if (metaVersie != null)
                    {
                        msg = msg + metaVersie.Versie + " (" + metaVersie.Datum + ")";
                    }
                }
            }
            catch (Exception)
            {
                // Return what was collected so far
            }

            return msg;
        }

        private static List<MetaVersie> GetVersieLijst(Assembly a)
        {
            List<MetaVersie> versieLijst = new List<MetaVersie>();

            // A null assembly yields an empty list, so GetVersieString returns an empty string.
            if (a != null)
            {
                // Loop through all types in the assembly
                foreach (Type type in a.GetTypes())
                {
                    // Check if the type is a class
                    if (type.IsClass)
                    {
                        // Loop through custom attributes of that class
                        foreach (object attribute in type.GetCustomAttributes(true))
                        {
                            // Both lookups run on every attribute. The two type names differ, so
                            // one attribute adds at most one record.
                            MetaVersie metaVersie = GetVersieSpelDeelInfo(attribute);
                            if (metaVersie != null)
                            {
                                versieLijst.Add(metaVersie);
                            }

                            metaVersie = GetVersieBasisDeelInfo(attribute);
                            if (metaVersie != null)
                            {
                                versieLijst.Add(metaVersie);
                            }
                        }
                    }
                }
            }

            return versieLijst;
        }

        private static MetaVersie GetVersieBasisDeelInfo(object attribute)
        {
            MetaVersie metaVersie = null;
            // Only the basis kind also reads Spel into SpelVanWijziging.
            if (attribute.GetType().Name == cVersieBasisDeelAttribute)
            {
                string versie = GetParValue(attribute, cparVersie);
                string datum = GetParValue(attribute, cparDatum);
                string omschr = GetParValue(attribute, cparOmschrijving);
                string volg = GetParValue(attribute, cparVolgnummer);
                int volgnummer = GetIntValue(volg, 0);
                string spel = GetParValue(attribute, cparSpel);
                metaVersie = new MetaVersie(false, versie, datum, omschr, volgnummer, spel);
            }
            return metaVersie;
        }

        private static MetaVersie GetVersieSpelDeelInfo(object attribute)
        {
            MetaVersie metaVersie = null;
            if (attribute.GetType().Name == cVersieSpelDeelAttribute)
            {
                string versie = GetParValue(attribute, cparVersie);
                string datum = GetParValue(attribute, cparDatum);
                string omschr = GetParValue(attribute, cparOmschrijving);
                string volg = GetParValue(attribute, cparVolgnummer);
                int volgnummer = GetIntValue(volg, 0);
                // The game-specific kind always stores an empty SpelVanWijziging.
                metaVersie = new MetaVersie(true, versie, datum, omschr, volgnummer, string.Empty);
            }
            return metaVersie;
        }

        /// <summary>
        /// A public field is preferred, and the property is read only when no such field exists. A
        /// field that exists but holds null therefore gives an empty string without trying the
        /// property. A missing member or a null value also gives an empty string, never null.
        /// </summary>
        public static string GetParValue(object attribute, string parName)
        {
            string val = string.Empty;
            
            FieldInfo fieldInfo = attribute.GetType().GetField(parName);
            if (fieldInfo != null)
            {
                object tmpVal = fieldInfo.GetValue(attribute);
                if (tmpVal != null)
                {
                    val = tmpVal.ToString();
                }
            }
            else
            {
                PropertyInfo propInfo = attribute.GetType().GetProperty(parName);
                if (propInfo != null)
                {
                    object tmpVal = propInfo.GetValue(attribute, null);
                    if (tmpVal != null)
                    {
                        val = tmpVal.ToString();
                    }
                }
            }
            return val;
        }

        private static int GetIntValue(string value, int defaultValue)
        {
            int intval = defaultValue; 
            // TryParse sets intval to 0 when parsing fails, so the ternary puts back defaultValue.
            // An empty or non-numeric string returns the default.
            intval = int.TryParse(value, out intval) ? intval : defaultValue;
            return intval;
        }

        private class MetaVersie
        {
            public bool IsSpelSpecifiek { get; private set; }
            public string Versie { get; private set; }
            public string Datum { get; private set; }
            public string Omschrijving { get; private set; }
            public int Volgnummer { get; private set; }
            public string SpelVanWijziging { get; private set; }

            public MetaVersie(bool isSpelSpecifiek, string versie, string datum, string omschrijving, int volgNummer, string spelVanWijziging)
            {
                IsSpelSpecifiek = isSpelSpecifiek;
                Versie = versie;
                Datum = datum;
                Omschrijving = omschrijving;
                Volgnummer = volgNummer;
                SpelVanWijziging = spelVanWijziging;

                // Datum comes from GetParValue and so is never null here. An eight-character value
                // made only of ASCII digits is split 4-2-2, so "12345678" becomes "1234-56-78".
                // Any other value is kept as it is.
                if (Datum.Length == 8)
                {
                    if (IsDigitsOnly(Datum))
                    {
                        Datum = Datum.Substring(0, 4) + "-" + Datum.Substring(4, 2) + "-" + Datum.Substring(6, 2);
                    }
                }
            }

            /// <summary>
            /// Only '0' to '9' count as digits, unlike char.IsDigit. A null or empty string returns
            /// true, but the length check above already limits the input to eight characters.
            /// </summary>
            private bool IsDigitsOnly(string str)
            {
                bool isDigitsOnly = true;
                if (str != null)
                {
                    foreach (char c in str)
                    {
                        if (c < '0' || c > '9')
                        {
                            isDigitsOnly = false;
                            break;
                        }
                    }
                }
                return isDigitsOnly;
            }
        }
    }
}
