/*
 * Describes the built-in system counters. Each SysteemTeller is parsed from text of the form basis
 * ID|group name|lowest sequence number. SysteemTellerManager fills Items from the strings
 * GetTellerDefs returns and drops texts that yield no item. TellerManager uses Items to recognise
 * system counters by basis ID and to offset grouped feeder sequence numbers by LaagsteVolgnummer.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Obraro {
    public class SysteemTeller {
        public string BasisID { get; private set; }
        public string GroepNaam { get; private set; }
        public int LaagsteVolgnummer { get; private set; }

        private SysteemTeller(string basisID, string groepNaam, int laagsteVolgnummer) {
            BasisID = basisID;
            GroepNaam = groepNaam;
            LaagsteVolgnummer = laagsteVolgnummer;
        }

        /// <summary>
        /// Example: "A|B|1" gives basis ID A, group B and lowest sequence number 1. For a bare
        /// "LevelNr", string.Empty and "0" are the defaults passed for the missing parts. Null or
        /// empty text returns null.
        /// </summary>
        public static SysteemTeller Create(string defTekst) {
            SysteemTeller result = null;
            if (!string.IsNullOrEmpty(defTekst)) {
                var parts = defTekst.Split('|');
                var basisID    = parts.GetItemFromIndex(0, string.Empty);
                if (basisID != null) {
                    var groepNaam  = parts.GetItemFromIndex(1, string.Empty);
                    var volgNummer = parts.GetItemFromIndex(2, "0");
                    var laagsteVolgNummer = volgNummer.GetIntValue(0);
                    result = new SysteemTeller(basisID, groepNaam, laagsteVolgNummer); 
                }
            }
            return result;
        }
    }

    public class SysteemTellerManagerBase {
        public List<SysteemTeller> Items { get; private set; } = null;

        public SysteemTellerManagerBase() {
            Items = new List<SysteemTeller>();
        }


        // TellerID|Groepnaam|LaagsteVolgnummer
        virtual protected string[] GetTellerDefs() {
            return new string[] { 
            };
        }

        /// <summary>
        /// Empty hook, reached through TellerManager.CreateCustomSystemTellers, that a subclass can
        /// override.
        /// </summary>
        public virtual void CreateCustomSysteemTellers(TellerManager tellers) {
        }

    }

    public class SysteemTellerManager : SysteemTellerManagerBase {
        public SysteemTellerManager(): base() {
            // GetTellerDefs is virtual, so if a subclass overrides it, that override is what gets
            // read here, even though this constructor runs before the subclass constructor body.
            var defs = GetTellerDefs();
            foreach (var tellerDef in defs) {
                var item = SysteemTeller.Create(tellerDef);
                if (item != null) {
                    Items.Add(item);
                }
            }
        }

        public SysteemTeller GetItem(string basisID) {
            return Items.FirstOrDefault(x => basisID.IsGelijk(x.BasisID));
        }

        public IEnumerable<string> BasisIDs => Items.Select(x=> x.BasisID);


        /// <summary>
        /// None of these names contains '|', so each one gets an empty group name and lowest
        /// sequence number 0.
        /// </summary>
        protected override string[] GetTellerDefs() {
            return new string[] { 
                "CurMoeilijkheidsgraad", 
                "GeluidVlag", 
                "LevelNr",
                "MinMoeilijkheidsgraad",
                "SpeelTijdInMs",
                "TijdVerstrekenInSec"
            };
        }
    }
}
