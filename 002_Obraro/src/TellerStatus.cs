/*
 * One counter's state on top of TellerStatusBasis: its start value, global and modulo settings,
 * its feeder split into basis ID and sequence number, and an optional compiled function. A counter
 * with a function ignores writes through Value and takes its value from UpdateValue instead.
 */
using System.Collections.Generic;
using System.Reflection;

namespace Obraro
{
    public class TellerStatus : TellerStatusBasis
    {
        private int _startValue;
        private MethodInfo _functie = null;
        private bool _isNew = true;
        public bool IsGlobal { get; private set; }
        public int Modulo { get; private set; }
        public string FeederBasisID { get; private set; }
        public int FeederIndex { get; private set; }

        public TellerStatus(string tellerID, int volgNummerBase, int value, string dataPad, bool isGlobal, int modulo, enumTellerType soort, MethodInfo tellerFunctie, string feederID, System.Action<string, int> pushFunctie, System.Action<string, int, int> tellerUpdateCallBack)
            : base(tellerID, volgNummerBase, value, soort, pushFunctie, tellerUpdateCallBack)
        {
            _startValue = value;
            FeederBasisID = TellerStatusBasis.GetBasisID(feederID);
            FeederIndex = TellerStatusBasis.GetVolgnummer(feederID);
            DataPad = (dataPad == null) ? string.Empty : dataPad;
            IsGlobal = isGlobal;
            Modulo = modulo;
            _functie = tellerFunctie;
        }

        public override void Vernietig()
        {
            base.Vernietig();
            _functie = null;
        }

        public void SetStartValue(int value)
        {
            _startValue = value;
            SetValue(value);
        }

        public bool Reset()
        {
            // Reports whether the value differed before restoring it: value 7 with start 5 gives
            // true and 5, value 5 gives false.
            bool result = (GetValue() != _startValue);
            SetValue(_startValue);
            return result;
        }

        public int Value
        {
            get { return GetValue(); }
            set
            {
                // Function counters ignore this setter; SetStartValue and Reset still write them.
                if (_functie == null)
                {
                    SetValue(value);
                }
            }
        }

        public void UpdateValue(Dictionary<string, int> inputLijst)
        {
            int value = GetValue();
            if (_functie != null)
            {
                // Invoked with no target, so F must be static, take the dictionary and return an
                // int; without a function the current value is written back unchanged.
                value = (int)_functie.Invoke(null, new object[] { inputLijst });
            }
            SetValue(value);
        }

        public void UpdateGlobalVlag(bool deelVlag)
        {
            // Once global, a counter stays global; false never clears it.
            IsGlobal |= deelVlag;
        }

        public void UpdateModulo(int value)
        {
            // Only values above 1 replace the modulo.
            if (value > 1)
            {
                Modulo = value;
            }
        }

        public bool IsFunctieTeller
        {
            get
            {
                return _functie != null;
            }
        }

        public bool IsNieuw(bool doReset)
        {
            // True until the first call with doReset, false from then on.
            bool result = _isNew;
            if (doReset)
            {
                _isNew = false;
            }
            return result;
        }
    }
}
