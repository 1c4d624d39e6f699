/*
 * Keeps the list of live counters and is the single place where counters are created, removed,
 * read and written by ID. Creation asks the parent TellerManager for type, function, name base and
 * feeder, and then wires cascades both ways with every existing counter. Writes go through
 * SetTellerWaarde, which applies modulo and records change flags. IsChanged reports those flags
 * and can reset them. CalcFunctieTellers recomputes function counters against a snapshot of all
 * values.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace Obraro
{
    /// <summary>
    /// deze class beheert alle tellers en hun status
    /// </summary>
    public class TellerStatusManager : IWisbaar
    {
        public TellerManager Parent { get; private set; }

        #region privates

        /// <summary>
        /// Counters in creation order. The cascade wiring and the recalculation pass both follow
        /// this order.
        /// </summary>
        private List<TellerStatus> _statussen = new List<TellerStatus>();
        /// <summary>
        /// Set by creation and by value changes. Cleared only through IsChanged(true).
        /// </summary>
        private bool _isTellerAdded = false;
        private bool _isTellerChanged = false;

        #endregion

        #region construction/destruction

        public TellerStatusManager(TellerManager parent)
        {
            Parent = parent;
        }

        public void Vernietig()
        {
            Wisser.RuimopLijst(_statussen);
        }

        #endregion

        public int TellerCount
        {
            get { return _statussen.Count(); }
        }

        public bool TellerExists(string tellerID)
        {
            TellerStatus teller = GetStatus(tellerID);
            return (teller != null);
        }


        /// <summary>
        /// Duplicate IDs are ignored. The new counter is wired into cascades before it is added to
        /// the list, and only then is the parent told of its creation.
        /// </summary>
        public void CreateTeller(string tellerID, string tellerDataPad, int startValue, bool isGlobal, int modulo)
        {
            if (!TellerExists(tellerID))
            {
                enumTellerType tellerType = Parent.GetTellerType(tellerID);
                MethodInfo functie = Parent.GetTellerFunctie(tellerID);
                int nameBase = Parent.GetNameBase(tellerID, tellerType);
                string feederTellerID = Parent.GetFeederID(tellerID);
                TellerStatus teller = new TellerStatus(tellerID, nameBase, startValue, tellerDataPad, isGlobal, modulo,
                                                                    tellerType, functie, feederTellerID, Parent.PushSpelTellerChange, Parent.OnTellerUpdate);
                AddStatusToList(teller);
                _isTellerAdded = true;
                Parent.OnTellerCreate(tellerID, startValue);
            }
        }


        /// <summary>
        /// After removal the other counters drop it as a cascade target, so later deltas no longer
        /// reach it.
        /// </summary>
        public void RemoveTeller(string tellerID)
        {
            TellerStatus oldTeller = GetStatus(tellerID);
            if (oldTeller != null)
            {
                _statussen.Remove(oldTeller);
                foreach(TellerStatus teller in _statussen) {
                    teller.StopCascade(oldTeller);
                }

                Wisser.RuimOp(oldTeller);
            }
        }

        public int GetTellerWaarde(string tellerID, int defaultValue)
        {
            int result = defaultValue;
            TellerStatus teller = GetStatus(tellerID);
            if (teller != null)
            {
                result = teller.Value;
            }
            return result;
        }

        /// <summary>
        /// Index 0 returns the value as text. Indexes from 1 up map to fields 0 and up. A missing
        /// counter or field returns defaultValue.
        /// </summary>
        public string GetTellerVeld(string tellerID, int veldIndex, string defaultValue)
        {
            string result = defaultValue;
            TellerStatus teller = GetStatus(tellerID);
            if (teller != null)
            {
                if (veldIndex == 0)
                    result = teller.Value.ToString();
                else
                {
                    TellerVeld veld = teller.GetVeld(veldIndex - 1);
                    if (veld != null)
                    {
                        result = veld.Value;
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Index 0, the value, cannot be set here. The parent is told only when the text actually
        /// changes, under an ID derived from the counter and the index.
        /// </summary>
        public void SetTellerVeld(string tellerID, int veldIndex, string value)
        {
            TellerStatus teller = GetStatus(tellerID);
            if (teller != null)
            {
                if (veldIndex != 0)
                {
                    TellerVeld veld = teller.GetVeld(veldIndex - 1);
                    if (veld != null)
                    {
                        string oldValue = veld.Value;
                        veld.SetValue(value);
                        if (value != oldValue)
                        {
                            string veldTellerID = TellerManager.GetIndexedTellerID(tellerID, veldIndex);
                            Parent.OnTellerVeldUpdate(veldTellerID, value, oldValue);
                        }
                    }
                }
            }
        }

        public void AddTellerVelden(string tellerID, IEnumerable<ITellerVeld> veldDefs)
        {
            TellerStatus teller = GetStatus(tellerID);
            if (teller != null)
            {
                teller.CreateVelden(veldDefs);
            }
        }


        /// <summary>
        /// Returns the counters whose value changed, with their new values. The snapshot is built
        /// once, on the first counter, so every counter in the pass reads the values from before
        /// the pass.
        /// </summary>
        public Dictionary<string, int> CalcFunctieTellers()
        {
            Dictionary<string, int> changes = new Dictionary<string, int>();
            Dictionary<string, int> d = null;
            foreach (TellerStatus teller in _statussen)
            {
                if (d == null)
                {
                    d = GetTellerDictionary();
                }
                int olVal = teller.Value;
                teller.UpdateValue(d);
                if (olVal != teller.Value)
                {
                    changes.Add(teller.TellerID, teller.Value);
                }
            }
            return changes;
        }

        public IEnumerable<string> GetLijstTellerIDs()
        {
            return _statussen.Select(x => x.TellerID);
        }

        public List<string> GetLijstLocaleTellerIDs()
        {
            return _statussen.Where(n => (!n.IsGlobal)).Select(x => x.TellerID).ToList();
        }

        /// <summary>
        /// Keys are lower-cased, so two IDs that differ only by case would make Add throw.
        /// </summary>
        public Dictionary<string, int> GetTellerDictionary()
        {
            Dictionary<string, int> d = new Dictionary<string, int>();
            foreach (TellerStatus teller in _statussen)
            {
                d.Add(teller.TellerID.ToLower(), teller.Value);
            }
            return d;
        }

        #region private members

        private TellerStatus GetStatus(string tellerID)
        {
            return _statussen.FirstOrDefault(x => tellerID.IsGelijk(x.TellerID));
        }



        /// <summary>
        /// Each pair is checked in both directions before the item joins the list, so it is never
        /// wired to itself.
        /// </summary>
        private void AddStatusToList(TellerStatus item)
        {
            foreach (TellerStatus teller in _statussen)
            {
                teller.InitCascade(item);
                item.InitCascade(teller);
            }
            _statussen.Add(item);
        }

        /// <summary>
        /// With doReset false the flags are only read, so repeated calls keep reporting the same
        /// change.
        /// </summary>
        public bool IsChanged(bool doReset)
        {
            bool result = _isTellerAdded || _isTellerChanged;
            if (doReset)
            {
                _isTellerAdded = false;
                _isTellerChanged = false;
            }
            return result;
        }

        public void ResetTellerToStartValue(string tellerID)
        {
            TellerStatus teller = GetStatus(tellerID);
            if (teller != null)
            {
                _isTellerChanged = teller.Reset() || _isTellerChanged;
            }
        }

        public void ResetAllTellersToStartValue()
        {
            foreach (TellerStatus teller in _statussen)
            {
                _isTellerChanged = teller.Reset() || _isTellerChanged;
            }
        }

        /// <summary>
        /// A startValue of 0 leaves the start value unchanged, and an empty path keeps the current
        /// DataPad. A counter that is not found just returns startValue.
        /// </summary>
        public int InitTeller(string tellerID, string tellerDataPad, int startValue, bool isGlobal, int modulo)
        {
            int intValue = startValue;
            TellerStatus teller = GetStatus(tellerID);
            if (teller != null)
            {
                int oldValue = teller.Value;

                teller.UpdateGlobalVlag(isGlobal);
                if (startValue != 0)
                    teller.SetStartValue(startValue);
                if (!string.IsNullOrEmpty(tellerDataPad))
                {
                    teller.DataPad = tellerDataPad;
                }
                // A counter still marked new counts as a change even when its value is unchanged.
                bool isChanged = (((oldValue != teller.Value)) || teller.IsNieuw(true));
                RegisterChange(isChanged);
                intValue = teller.Value;
            }
            return intValue;
        }

        public bool SetTellerWaarde(string tellerID, int nieuweWaarde, bool isGlobal, int modulo)
        {
            bool result = false;
            TellerStatus teller = GetStatus(tellerID);

            if (teller != null)
            {
                int oldValue = teller.Value;
                // Function counters ignore the new value, but they still get the global flag and
                // modulo updates below.
                if (!teller.IsFunctieTeller)
                {
                    if ((teller.IsNieuw(false)) || (teller.Value != nieuweWaarde))
                    {
                        // Uses the modulo in force before UpdateModulo. For example, modulo 10
                        // turns 23 into 3, and a modulo of 0 or 1 is not applied.
                        if (teller.Modulo > 1)
                            nieuweWaarde = nieuweWaarde % teller.Modulo;
                        teller.Value = nieuweWaarde;
                    }
                }

                teller.UpdateGlobalVlag(isGlobal);
                teller.UpdateModulo(modulo);
                result = (((oldValue != teller.Value)) || teller.IsNieuw(true));
                RegisterChange(result);
            }
            return result;
        }

        /// <summary>
        /// Returns -1 when the counter is not found. Otherwise the sum goes through
        /// SetTellerWaarde, so with modulo 10 a value of 7 plus 5 ends at 2.
        /// </summary>
        public int IncreaseTeller(string tellerID, int delta)
        {
            int result = -1;
            TellerStatus teller = GetStatus(tellerID);
            if (teller != null)
            {
                int newValue = teller.Value + delta;
                this.SetTellerWaarde(tellerID, newValue, teller.IsGlobal, teller.Modulo);
                result = teller.Value;
            }
            return result;
        }

        /// <summary>
        /// The value of a system counter; defaultValue when there is no such counter.
        /// </summary>
        public int GetSystemValueFor(string tellerID, int defaultValue)
        {
            return GetTellerWaarde(tellerID, defaultValue);
        }

        /// <summary>
        /// For a game counter, the value is written to the first game counter that cascades into
        /// it, not to the counter itself. Nothing happens if no such source exists.
        /// </summary>
        public void SetSystemValueFor(string tellerID, int value)
        {
            TellerStatus teller = GetStatus(tellerID);
            if (teller != null)
            {
                if (teller.TellerType == enumTellerType.SpelTeller)
                {
                    TellerStatus publicTeller = _statussen.Where(s => s.TellerType == enumTellerType.SpelTeller && s.IsCascadeSourceFor(teller)).FirstOrDefault();
                    if (publicTeller != null)
                    {
                        this.SetTellerWaarde(publicTeller.TellerID, value, publicTeller.IsGlobal, publicTeller.Modulo);
                    }
                }
            }
        }

        private void RegisterChange(bool value)
        {
            // The flag is only ever raised here, never lowered.
            _isTellerChanged |= value;
        }

        #endregion
    }
}
