/*
 * Base state of a counter. It keeps an integer value, optional numbered text fields and a data
 * folder they are written to, and a list of target counters that receive every change of this
 * counter's value as a delta. The ID is split into a base name and a trailing sequence number, and
 * IsCascade uses these to decide which counters feed which. SetValue, once it sees a nonzero
 * change, persists the value, notifies the push function (game counters only), shifts the cascade
 * targets and finally reports to the manager callback.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Obraro
{
    public class TellerStatusBasis : IWisbaar
    {
        /// <summary>
        /// Stays null unless the counter is a SpelTeller, so only game counters push their changes.
        /// </summary>
        private Action<String, int> _pushFunctie;
        private string _dataPad;
        private Action<String, int, int> _managerCallBack;
        private int _value;
        private List<TellerVeld> _velden;

        #region properties

        public string TellerID { get; private set; }
        public string BasisID { get; private set; }
        public int VolgNummer { get; private set; }
        public int VolgNummerBase { get; private set; }
        public enumTellerType TellerType { get; private set; }

        /// <summary>
        /// Counters that receive this counter's deltas. They are filled by InitCascade and emptied
        /// by StopCascade and Vernietig.
        /// </summary>
        private List<TellerStatus> _cascadeTargets = new List<TellerStatus>();

        #endregion

        #region constructor / destructor

        public TellerStatusBasis(string tellerID, int volgNummerBase, int value, enumTellerType soort, Action<String, int> pushFunctie, Action<String, int, int> managerCallBack)
        {
            this.TellerID = tellerID;
            this.BasisID = GetBasisID(tellerID);
            this.VolgNummer = GetVolgnummer(tellerID);
            this.VolgNummerBase = volgNummerBase;
            this.TellerType = soort;
            _value = value;
            _pushFunctie = (soort == enumTellerType.SpelTeller) ? pushFunctie : null;
            _managerCallBack = managerCallBack;
            _velden = new List<TellerVeld>();
        }

        public virtual void Vernietig()
        {
            _cascadeTargets.Clear();
            _pushFunctie = null;
        }


        #endregion

        #region publieke members


        public string DataPad
        {
            get { return _dataPad; }
            // Null becomes an empty string, and an empty DataPad turns off writing in
            // TellerToDataPad.
            set { _dataPad = (value == null) ? String.Empty : value; }
        }



        #endregion

        #region velden

        protected int GetValue()
        {
            return _value;
        }

        /// <summary>
        /// Rebuilds the fields, numbered from 1 in definition order. Each field captures the
        /// current DataPad, so DataPad must be set before this call for the fields to be persisted.
        /// </summary>
        public void CreateVelden(IEnumerable<ITellerVeld> defs)
        {
            _velden.Clear();
            if (defs != null)
            {
                int i = 0;
                foreach (ITellerVeld def in defs)
                {
                    i++;
                    string startValue = ScoreIO.GetTekstStartWaarde(def.Value, string.Empty);
                    TellerVeld veld = new TellerVeld(i, startValue, def.VeldType, this.DataPad);
                    _velden.Add(veld);
                }
            }
        }

        public TellerVeld GetVeld(int index)
        {
            // Index is zero-based, with null passed as the fallback.
            return _velden.GetItemFromIndex(index, null);
        }

        #endregion

        #region cascadelogica

        /// <summary>
        /// Adds teller as a target only when IsCascade holds with this counter as the source. If
        /// this is not a TellerStatus, the cast yields null and nothing is added.
        /// </summary>
        public void InitCascade(TellerStatus teller)
        {
            if (teller != null)
            {
                if (TellerStatus.IsCascade(this as TellerStatus, teller))
                {
                    _cascadeTargets.Add(teller);
                }
            }
        }

        public bool IsCascadeSourceFor(TellerStatus target)
        {
            return _cascadeTargets.Contains(target);
        }

        public void StopCascade(TellerStatus teller)
        {
            if (_cascadeTargets.Contains(teller))
                _cascadeTargets.Remove(teller);
        }


        #endregion

        /// <summary>
        /// An unchanged value does nothing at all. Otherwise the order is: write to disk, push,
        /// cascade, callback. For example, 5 to 8 gives delta 3, so a target at 10 becomes 13, and
        /// the callback gets (TellerID, 8, 5).
        /// </summary>
        protected void SetValue(int newValue)
        {
            int oldValue = _value;
            int delta = newValue - _value;
            _value = newValue;
            if (delta != 0)
            {
                this.TellerToDataPad();
                if (_pushFunctie != null)
                    _pushFunctie(TellerID, _value);

                foreach (TellerStatus teller in _cascadeTargets)
                {
                    int vv = teller.Value;
                    vv += delta;
                    teller.Value = vv;
                }

                if (_managerCallBack != null)
                {
                    _managerCallBack(TellerID, newValue, oldValue);
                }

            }
        }



        public void TellerToDataPad()
        {
            // maak sure dat de data ook altijd in de data pad komt!
            if (this.DataPad != string.Empty)
            {
                ScoreIO.WriteScore(DataPad, _value);
                foreach (TellerVeld veld in _velden)
                {
                    ScoreIO.WriteVeld(this.DataPad, veld.VeldNummer, veld.Value);
                }
            }
        }

        #region statics

        /// <summary>
        /// The source must be a game counter. The target must be a game counter or hidden, and its
        /// feeder base must equal the source's base. Its sequence number must be -1 or offset by
        /// the difference of the bases. For example, a source with sequence 2 and base 1 feeds a
        /// target with base 1 and sequence 2, or a target with base 0 and sequence 1.
        /// </summary>
        public static bool IsCascade(TellerStatus sourceTeller, TellerStatus targetTeller)
        {
            bool result = false;
            if ((sourceTeller != null) && (targetTeller != null))
            {
                if ((sourceTeller.TellerType == enumTellerType.SpelTeller) && (targetTeller.TellerType == enumTellerType.SpelTeller || TellerManager.IsHiddenTeller(targetTeller.TellerID)))
                {
                    if (Object.Equals(sourceTeller.BasisID, targetTeller.FeederBasisID))
                    {
                        // als het volgnummer gelijk aan -1 is, dan is het for all...

                        if ((targetTeller.VolgNummer == -1) || (targetTeller.VolgNummer == sourceTeller.VolgNummer + (targetTeller.VolgNummerBase - sourceTeller.VolgNummerBase)))
                        {
                            result = true;
                        }
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Strips trailing digits: "speler12" becomes "speler", and "12" becomes an empty string.
        /// </summary>
        public static string GetBasisID(string tellerID)
        {
            string result = tellerID;
            while ((result.Length > 0) && IsInt(result.Substring(result.Length - 1)))
            {
                result = result.Substring(0, result.Length - 1);
            }
            return result;
        }

        /// <summary>
        /// Collects trailing digits in order: "speler12" gives 12. With no trailing digits the
        /// empty string is passed with -1 as the fallback.
        /// </summary>
        public static int GetVolgnummer(string value)
        {
            string volgNummer = string.Empty;
            string tmp = value;
            while ((tmp.Length > 0) && (IsInt(tmp.Substring(tmp.Length - 1))))
            {
                volgNummer = tmp.Substring(tmp.Length - 1) + volgNummer;
                tmp = tmp.Substring(0, tmp.Length - 1);
            }
            return XmlHelper.GetIntValue(volgNummer, -1);
        }

        private static bool IsInt(string str)
        {
            int x;
            return Int32.TryParse(str, out x);
        }
        #endregion

    }
}
