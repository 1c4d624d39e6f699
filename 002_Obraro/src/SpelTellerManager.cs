/*
 * Builds and drives the game counters of one level section. The constructor registers itself with
 * TellerManager and copies its game-counter definitions. It reads the level-end definitions from
 * the config section, then has VoorwerpManager create each counter and LevelEindeUnit create the
 * matching level-end checks. RegisterItemCount repeats this for groups counted later.
 * IncreaseTeller and SetTeller pick definitions by event value, change counters through
 * VoorwerpManager, and pass each new value to EvalLevelEinde; ContinueVlag reads back the result.
 */
using System.Collections.Generic;
using System.Linq;

namespace Obraro
{
    public class SpelTellerManager : IWisbaar
    {
        public List<DefSpelTeller> SpelTellerDefs { get; private set; }
        public List<DefLevelEinde> LevelEindeDefs { get; private set; }
        private LevelEindeUnit _levelEindeManager;
        private VoorwerpManager _voorwerpen;
        private List<LevelEinde> _levelEinden = new List<LevelEinde>();

        public SpelTellerManager(ILevelConfig config, TellerManager tellerManager, VoorwerpManager voorwerpen)
        {
            _voorwerpen = voorwerpen;
            // From here on TellerManager.PushSpelTellerChange and IsSpelTeller go to this
            // instance, replacing any earlier one.
            tellerManager.SetCurSpelTellerManager(this);
            SpelTellerDefs = new List<DefSpelTeller>();
            // AddRange copies the current definitions into a list of its own, so a later
            // ReadSpelTellerDefinities that clears TellerManager's list leaves this one unchanged.
            SpelTellerDefs.AddRange(tellerManager.SpelTellerDefinities);
            LevelEindeDefs = DefLevelEinde.CreateList(config.CurrentSectieNode);
            // Must come after LevelEindeDefs is filled and before the loops below, because
            // LevelEindeUnit.CreateChecks reads LevelEindeDefs through this instance and
            // DoCreateLevelEinden does nothing while the unit is null.
            _levelEindeManager = new LevelEindeUnit(this);

            // Creeer eerst alle spelscore objecten zonder uitsplitsingen
            IEnumerable<DefSpelTeller> defs = SpelTellerDefs.Where(x => !x.HasVolgnummer);
            foreach (DefSpelTeller spelTellerDef in defs)
            {
                DoCreateTellers(spelTellerDef, -1);
                DoCreateLevelEinden(spelTellerDef, -1);
            }

            // Definitions with a minimum group size above 1 are created up front with that size;
            // one that also lacks a sequence number passes through both loops, where existing
            // counters are re-initialised without new fields and existing checks are reused.
            defs = SpelTellerDefs.Where(x => x.GroepMinAantal > 1);
            foreach (DefSpelTeller spelTellerDef in defs)
            {
                DoCreateTellers(spelTellerDef, spelTellerDef.GroepMinAantal);
                DoCreateLevelEinden(spelTellerDef, spelTellerDef.GroepMinAantal);
            }
        }

        public void Vernietig()
        {
            _voorwerpen = null;
            Wisser.RuimopLijst(SpelTellerDefs);
            Wisser.RuimopLijst(LevelEindeDefs);
            Wisser.RuimOp(_levelEindeManager);
        }

        /// <summary>
        /// True while no level-end unit exists; otherwise it mirrors LevelEindeUnit.ContinueVlag,
        /// which is ANDed on every evaluation and so stays false once any check has stopped the
        /// level.
        /// </summary>
        public bool ContinueVlag
        {
            get
            {
                bool result = true;
                if (_levelEindeManager != null)
                {
                    result = _levelEindeManager.ContinueVlag;
                }
                return result;
            }
        }

        #region SpelTeller publieke methodes

        public DefSpelTeller GetDefFromBasisID(string basisID)
        {
            return SpelTellerDefs.FirstOrDefault(x => x.BasisID == basisID);
        }

        public void RegisterItemCount(string groepNaam, int groepCount)
        {
            // An empty group name registers nothing; otherwise every definition whose group name
            // matches by Lib.IsGelijk gets counters and level-end checks for the new count.
            if (groepNaam != string.Empty)
            {
                IEnumerable<DefSpelTeller> defs = SpelTellerDefs.Where(x => Lib.IsGelijk(x.GroepNaam, groepNaam));
                foreach (DefSpelTeller spelTellerDef in defs)
                {
                    DoCreateTellers(spelTellerDef, groepCount);
                    DoCreateLevelEinden(spelTellerDef, groepCount);
                }
            }
        }

        public void IncreaseTeller(int eventWaarde, string groepNaam, int index, int tellerStap)
        {
            // Several definitions can share one event value, each can map the group and index to
            // more than one counter ID, and empty IDs are skipped.
            IEnumerable<DefSpelTeller> defs = SpelTellerDefs.Where(x => (int)x.Event == eventWaarde);
            foreach (DefSpelTeller def in defs)
            {
                List<string> tellerIDs = def.CalcTellerIDs(groepNaam, index);
                foreach (string tellerID in tellerIDs)
                {
                    if (!string.IsNullOrEmpty(tellerID))
                    {
                        // VoorwerpManager returns the value after the step, and that value is what
                        // the level-end checks compare.
                        int value = _voorwerpen.IncreaseTeller(tellerID, tellerStap);
                        EvalLevelEinde(tellerID, value);
                    }
                }
            }
        }

        public void IncreaseTeller(int eventWaarde, string toevoeging, string groepNaam, int index, int tellerStap)
        {
            // Unlike the overload above, CalcTellerID yields one ID per definition, built with the
            // extra toevoeging text.
            IEnumerable<DefSpelTeller> defs = SpelTellerDefs.Where(x => (int)x.Event == eventWaarde);
            foreach (DefSpelTeller def in defs)
            {
                string tellerID = def.CalcTellerID(toevoeging, groepNaam, index);
                if (!string.IsNullOrEmpty(tellerID))
                {
                    int value = _voorwerpen.IncreaseTeller(tellerID, tellerStap);
                    EvalLevelEinde(tellerID, value);
                }
            }
        }

        public void SetTeller(int eventWaarde, string groepNaam, int index, int newValue)
        {
            IEnumerable<DefSpelTeller> defs = SpelTellerDefs.Where(x => (int)x.Event == eventWaarde);
            foreach (DefSpelTeller def in defs)
            {
                // Every ID from CalcTellerIDs gets the same newValue before the level-end checks
                // see it.
                List<string> tellerIDs = def.CalcTellerIDs(groepNaam, index);
                foreach (string tellerID in tellerIDs)
                {
                    _voorwerpen.SetTeller(tellerID, newValue);
                    EvalLevelEinde(tellerID, newValue);
                }
            }
        }

        public int GetTellerWaarde(string tellerID, int defaultWaarde)
        {
            int result = defaultWaarde;
            // After Vernietig has cleared _voorwerpen the default comes back without a lookup.
            if (_voorwerpen != null)
            {
                result = _voorwerpen.GetTeller(tellerID, defaultWaarde);
            }
            return result;
        }

        public string GetTellerVeldTekst(string indexedTellerID, string defaultWaarde)
        {
            string result = defaultWaarde;
            if (_voorwerpen != null)
            {
                result = _voorwerpen.GetTellerVeldTekst(indexedTellerID, defaultWaarde);
            }
            return result;
        }

        public IEnumerable<string> BasisIDs
        {
            // A deferred query, re-evaluated on each enumeration; TellerManager.IsSpelTeller
            // searches it for a basis ID.
            get { return SpelTellerDefs.Select(x => x.BasisID); }
        }

        // Verhoog de teller en kijk of het level einde is bereikt
        public void EvalLevelEinde(string tellerID, int value)
        {
            if (_levelEindeManager != null)
            {
                _levelEindeManager.EvalLevelEinde(tellerID, value);
            }
        }

        #endregion

        private void DoCreateTellers(DefSpelTeller def, int groepCount)
        {
            if (def != null)
            {
                List<string> tellerIDs = def.GetAllTellerIDs(groepCount);
                foreach (string tellerID in tellerIDs)
                {
                    // Existence is checked before InitTeller creates missing counters, so fields
                    // are added only once per counter even when a definition is registered again.
                    bool tellerExists = _voorwerpen.TellerExists(tellerID);
                    int startValue = ScoreIO.GetIntStartWaarde(def.StartWaarde, 0);
                    _voorwerpen.InitTeller(tellerID, def.GetDataPad(tellerID), startValue, def.IsGlobal, def.Modulo);

                    if (!tellerExists)
                    {
                        _voorwerpen.AddTellerVelden(tellerID, def.Velden);
                    }
                }
            }
        }

        private void DoCreateLevelEinden(DefSpelTeller spelTellerDef, int groepCount)
        {
            if (spelTellerDef != null)
            {
                // CreateChecks matches level-end definitions by this definition's basis ID and
                // reuses checks already made for the same definition and split.
                if (_levelEindeManager != null)
                {
                    _levelEindeManager.CreateChecks(spelTellerDef, groepCount);
                }
            }
        }
    }
}
