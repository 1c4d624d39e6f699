/*
 * Parses system-counter definition texts into a basis ID, a group name and a lowest sequence
 * number, and keeps the built-in set in a list. SysteemTellerManager's constructor calls the
 * virtual GetTellerDefs, parses each text with SysteemTeller.Create and keeps the non-null
 * results; lookups by basis ID use Lib.IsGelijk.
 */
using System.Collections.Generic;
using System.Linq;

namespace Obraro
{
    public class SysteemTeller
    {
        public string BasisID { get; private set; }
        public string GroepNaam { get; private set; }
        public int LaagsteVolgnummer { get; private set; }

        private SysteemTeller(string basisID, string groepNaam, int laagsteVolgnummer)
        {
            BasisID = basisID;
            GroepNaam = groepNaam;
            LaagsteVolgnummer = laagsteVolgnummer;
        }

        // ID
        // ID|Groepsnaam
        // ID|Groepsnaam|Nummer
        public static SysteemTeller Create(string defTekst)
        {
            SysteemTeller result = null;
            if (!string.IsNullOrEmpty(defTekst))
            {
                // Pieces are separated by '|': "Tijd|Groep|3" gives basis ID "Tijd", group "Groep"
                // and lowest number 3, while "Tijd" alone gives an empty group and 0 because the
                // third piece defaults to "0".
                string[] stukken = defTekst.Split('|');

                string basisID = Lib.GetItemFromIndex(stukken, 0, string.Empty);
                if (basisID != null)
                {
                    string groepNaam = Lib.GetItemFromIndex(stukken, 1, string.Empty);
                    string laagsteVolgnummer = Lib.GetItemFromIndex(stukken, 2, "0");
                    int volgNummerBase = XmlHelper.GetIntValue(laagsteVolgnummer, 0);

                    result = new SysteemTeller(basisID, groepNaam, volgNummerBase);
                }
            }
            // Null or empty text gives null, which the manager leaves out.
            return result;
        }
    }

    // Alle systeemtellers worden beheerd door deze class
    public class SysteemTellerManagerBase
    {
        public List<SysteemTeller> Items { get; private set; }

        public SysteemTellerManagerBase()
        {
            Items = new List<SysteemTeller>();
        }

        /// <summary>
        /// Empty here, so a plain SysteemTellerManagerBase has no items; the subclass constructor
        /// relies on its override.
        /// </summary>
        protected virtual string[] GetTellerDefs()
        {
            return new string[] { };
        }

        /// <summary>
        /// A hook that does nothing; SysteemTellerManager inherits it unchanged.
        /// </summary>
        public virtual void CreateCustomSysteemTellers(TellerManager tellers)
        {
        }
    }

    public class SysteemTellerManager : SysteemTellerManagerBase
    {
        public SysteemTellerManager()
        {
            string[] defs = GetTellerDefs();
            foreach (string tellerDefTekst in defs)
            {
                SysteemTeller newTeller = SysteemTeller.Create(tellerDefTekst);
                if (newTeller != null)
                {
                    Items.Add(newTeller);
                }
            }
        }

        public SysteemTeller GetItem(string basisID)
        {
            return Items.FirstOrDefault(x => Lib.IsGelijk(basisID, x.BasisID));
        }

        public IEnumerable<string> BasisIDs
        {
            get { return Items.Select(x => x.BasisID); }
        }

        protected override string[] GetTellerDefs()
        {
            // Seven plain IDs with no group or number, so each item has an empty group and lowest
            // number 0.
            return new string[]
            {
                 "CurMoeilijkheidsgraad"
                ,"GeluidVlag"
                ,"LevelNr"
                ,"MinMoeilijkheidsgraad"
                ,"SpeelTijdInMs"
                ,"TijdVerstrekenInSec"
                ,"ScoreSpeler"
            };
        }
    }
}
