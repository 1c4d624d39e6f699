/*
 * Builds and drives the game counters of one section. At construction it copies the game counter
 * definitions from TellerManager and registers itself there as the current manager. Through
 * VoorwerpManager it then creates every counter of each non-grouped definition and of each grouped
 * definition whose minimum group count is above 1, together with the level-end checks tied to
 * those definitions. Grouped definitions can be expanded later through RegisterItemCount once a
 * group size is known. Event calls map an event code to counter IDs, change the values in
 * VoorwerpManager and pass each new value to EvalLevelEinde, which can only ever turn ContinueVlag
 * from true to false.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Obraro {
    public class SpelTellerManager : IWisbaar {
        private VoorwerpManager _voorwerpen = null;
        public List<DefSpelTeller> SpelTellerDefs { get; private set; } = null;
        public List<DefLevelEinde> LevelEindeDefs { get; private set; } = null;
        /// <summary>
        /// Starts false and is set true as the last constructor step; after that only
        /// EvalLevelEinde changes it, and only towards false.
        /// </summary>
        public bool ContinueVlag { get; private set; } = false;
        /// <summary>
        /// Holds one LevelEinde per pair of level-end definition and counter ID.
        /// DoCreateLevelEinden fills it and EvalLevelEinde searches it by counter ID.
        /// </summary>
        private List<LevelEinde> _levelEinden = new List<LevelEinde>();

       #region Init/vernietigen

        public SpelTellerManager(ILevelConfig config, TellerManager tellerManager, VoorwerpManager voorwerpen) {
            _voorwerpen = voorwerpen;
            // Registering here lets TellerManager.PushSpelTellerChange and IsSpelTeller reach this
            // instance. A SpelTellerManager constructed later replaces it there.
            tellerManager.SetCurSpelTellerManager(this);
            
            SpelTellerDefs = new List<DefSpelTeller>();
            // Only the list is copied, so a later TellerManager.ReadSpelTellerDefinities, which
            // clears the global list, leaves this copy as it is.
            SpelTellerDefs.AddRange(tellerManager.SpelTellerDefinities); // kopie maken van alle globale spelTellerDef-objecten.
            LevelEindeDefs = DefLevelEinde.CreateList(config.CurrentSectieNode);

            // eerst de niet groepeerbare tellers initialiseren
            var withoutGroep = SpelTellerDefs.Where(x => (!x.HasVolgnummer));
            foreach(var spelTellerDef in withoutGroep) {
                DoCreateTellers(spelTellerDef, -1); 
                DoCreateLevelEinden(spelTellerDef, -1);
            }

            // en nu de groepeerbare tellers met een door spel opgegeven minimum aantal groepjes per type
            var withGroep = SpelTellerDefs.Where(x => (x.GroepMinAantal > 1));
            // Grouped definitions whose GroepMinAantal is 1 or lower are skipped here and only get
            // counters once RegisterItemCount names their group.
            foreach(var spelTellerDef in withGroep) {
                DoCreateTellers(spelTellerDef, spelTellerDef.GroepMinAantal);
                DoCreateLevelEinden(spelTellerDef, spelTellerDef.GroepMinAantal);
            }
            ContinueVlag = true;
        }

        public void Vernietig() {
            _voorwerpen = null;
            SpelTellerDefs.RuimopLijst<DefSpelTeller>();
            LevelEindeDefs.RuimopLijst<DefLevelEinde>();
            _levelEinden.RuimopLijst<LevelEinde>();
        }

        public DefSpelTeller GetDefFromBasisID(string basisID) {
            return SpelTellerDefs.FirstOrDefault(x => (x.BasisID == basisID));
        }
        #endregion Init/vernietigen

        /// <summary>
        /// Creates counters and level ends for every definition whose group name matches, using the
        /// reported count; an empty group name does nothing. Registering the same group again does
        /// not call AddTellerVelden again for counters that already existed.
        /// </summary>
        public void RegisterItemCount(string groepNaam, int groepCount) {
            if (groepNaam != string.Empty) {
                var defs = SpelTellerDefs.Where(x => (x.GroepNaam.IsGelijk(groepNaam)));
                foreach (var def in defs) {
                    DoCreateTellers(def, groepCount);
                    DoCreateLevelEinden(def, groepCount);
                }
            }
        }

        /// <summary>
        /// Several definitions may share one event code, and each can yield several counter IDs for
        /// the given group and index. Empty IDs are skipped, and the level-end checks see the value
        /// VoorwerpManager returns after the increase.
        /// </summary>
        public void IncreaseTeller(int eventWaarde, string groepNaam, int index, int tellerStap) {
            // er kunnen meerdere tellers onder dezelfde event-code vallen. 
            var defs = SpelTellerDefs.Where(x => ((int)(x.Event) == eventWaarde));  // als int om te voorkomen dat elke app alle enums moet hebben.
            foreach (var def in defs) {
                var counterNames = def.CalcTellerIDs(groepNaam, index);
                foreach (string counterID in counterNames) {
                    if (!string.IsNullOrEmpty(counterID)) {
                        // nu in class Voorwerpmanager. Betreft voorwerp-specifieke tellers
                        int newValue = _voorwerpen.IncreaseTeller(counterID, tellerStap);
                        EvalLevelEinde(counterID, newValue);
                    }
                }
            }
        }
        /// <summary>
        /// Same flow as the overload above, except that each definition yields a single counter ID,
        /// built with the extra toevoeging text.
        /// </summary>
        public void IncreaseTeller(int eventWaarde, string toevoeging, string groepNaam, int index, int tellerStap) {
            // er kunnen meerdere tellers onder dezelfde event-code vallen. 
            var defs = SpelTellerDefs.Where(x => ((int)(x.Event) == eventWaarde));  // als int om te voorkomen dat elke app alle enums moet hebben.
            foreach (var def in defs) {
                var counterID = def.CalcTellerID(toevoeging, groepNaam, index);
                if (!string.IsNullOrEmpty(counterID)) {
                    // nu in class Voorwerpmanager. Betreft voorwerp-specifieke tellers
                    int newValue = _voorwerpen.IncreaseTeller(counterID, tellerStap);
                    EvalLevelEinde(counterID, newValue);
                }
            }
        }

        /// <summary>
        /// Unlike the increase paths, every computed ID is passed on without an emptiness check,
        /// and the level-end check receives the value that was set.
        /// </summary>
        public void SetTeller(int eventWaarde, string groepNaam, int index, int newValue) {
            // er kunnen meerdere tellers onder dezelfde event-code vallen. 
            var defs = SpelTellerDefs.Where(x => ((int)(x.Event) == eventWaarde));  // als int om te voorkomen dat elke app alle enums moet hebben.
            foreach (var def in defs) {
                var counterIDs = def.CalcTellerIDs(groepNaam, index);
                foreach (string counterID in counterIDs) {
                    _voorwerpen.SetTeller(counterID, newValue); 
                    EvalLevelEinde(counterID, newValue);
                }
            }
        }

        /// <summary>
        /// Once Vernietig has cleared _voorwerpen, this returns defaultWaarde instead of reaching
        /// VoorwerpManager.
        /// </summary>
        public int GetTellerWaarde(string tellerID, int defaultWaarde) {
            var result = defaultWaarde;
            if (_voorwerpen != null) {
                result = _voorwerpen.GetTeller(tellerID, defaultWaarde);
            }
            return result;
        }

        /// <summary>
        /// Uses the same null fallback as GetTellerWaarde, here for the text of a counter field
        /// addressed by an indexed ID.
        /// </summary>
        public string GetTellerVeldTekst(string indexedTellerID, string defaultWaarde) {
            var result = defaultWaarde;
            if (_voorwerpen != null) {
                result = _voorwerpen.GetTellerVeldTekst(indexedTellerID, defaultWaarde);
            }
            return result;
        }

        public IEnumerable<string> BasisIDs => SpelTellerDefs.Select(x=> x.BasisID);

        #region LevelEinde-logica

        /// <summary>
        /// Every LevelEinde on this counter must agree to continue, and because of &amp;&amp; the
        /// remaining IsContinue calls are skipped once one returns false. Example: ContinueVlag is
        /// true and two ends on "X" would return false, then true. vlag becomes false, the second
        /// end is never asked, and ContinueVlag stays false for all later calls.
        /// </summary>
        public void EvalLevelEinde(string tellerID, int value) {
            bool vlag = true;
            var items = _levelEinden.Where(x => (x.TellerID == tellerID));
            foreach(LevelEinde item in items) {
                vlag = vlag && item.IsContinue(tellerID, value);
            }
            ContinueVlag = ContinueVlag && vlag;
        }
        #endregion LevelEinde-logica

        #region Private methods

        /// <summary>
        /// groepCount is passed to GetAllTellerIDs as given; the constructor uses -1 for
        /// non-grouped definitions. InitTeller runs for existing counters too. Existence is checked
        /// before that call so that AddTellerVelden runs only for counters that did not exist
        /// before it.
        /// </summary>
        private void DoCreateTellers(DefSpelTeller def, int groepCount) {
            if (def != null) {
                var tellers = def.GetAllTellerIDs(groepCount);
                foreach (string tellerID in tellers) {
                    bool tellerBestond = _voorwerpen.TellerExists(tellerID);
                    var startWaarde = def.StartWaarde.GetIntStartWaarde(0);
                    _voorwerpen.InitTeller(tellerID, def.GetDataPad(tellerID), startWaarde, def.IsGlobal, def.Modulo);
                    if (!tellerBestond) {
                        _voorwerpen.AddTellerVelden(tellerID, def.Velden);
                    }
                }
            }
        }

        private void DoCreateLevelEinden(DefSpelTeller spelTellerDef, int groepCount) {
            if (spelTellerDef != null) {
                var levelEindeDefs = LevelEindeDefs.Where(x => x.SpelTellerBasisID == spelTellerDef.BasisID);
                foreach(var levelEindeDef in levelEindeDefs) {
                    // A level-end definition is expanded only once. If any entry already uses it,
                    // later calls, for example RegisterItemCount with a larger group count, add no
                    // entries for the extra counter IDs.
                    if (_levelEinden.Where(x => x.Definition.Equals(levelEindeDef)).Count() == 0) {
                        var tellerIDs = spelTellerDef.GetAllTellerIDs(groepCount);
                        foreach (var tellerID in tellerIDs) {
                            var le = new LevelEinde(levelEindeDef, tellerID);
                            _levelEinden.Add(le);
                        }
                    }
                }
            }
        }

        #endregion Private methods
    }
}
