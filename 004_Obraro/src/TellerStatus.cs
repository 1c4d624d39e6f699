/*
 * Holds one counter's state on top of TellerStatusBasis: the start value used by resets, the
 * global flag, the modulo and an optional compiled function. A counter with a function ignores
 * direct assignments to Value and gets its value only from UpdateValue, which runs the function on
 * a dictionary of input values. The feeder ID is split into basis ID and sequence number once, at
 * construction.
 */
using System;
using System.Collections.Generic;

namespace Obraro {
    public class TellerStatus : TellerStatusBasis {
        private int _startValue;
        public bool IsGlobal { get; private set; }
        public int Modulo { get; private set; }

        private System.Reflection.MethodInfo _functie = null;
        public string FeederBasisID { get; private set; }
        public int FeederIndex { get; private set; }

        private bool _isNew = true;
        public TellerStatus(string tellerID, int volgNummerBase, int value, string dataPad, bool isGlobal, int modulo, enumTellerType soort, System.Reflection.MethodInfo tellerFunctie, string feederID, Action<string, int> pushFunctie, Action<string, int, int> tellerUpdateCallBack)
            : base(tellerID, volgNummerBase, value, soort, pushFunctie, tellerUpdateCallBack) {
            // The construction value also becomes the start value that Reset returns to.
            _startValue = value;
            FeederBasisID = TellerStatusBasis.GetBasisID(feederID);
            FeederIndex = TellerStatusBasis.GetVolgnummer(feederID);
            DataPad = dataPad == null ? string.Empty : dataPad;
            IsGlobal = isGlobal;
            Modulo = modulo;
            _functie = tellerFunctie;
        }
        public override void Vernietig() {
            base.Vernietig();
            _functie = null;
        }
        /// <summary>
        /// Also sets the current value, so a Reset right after this returns false.
        /// </summary>
        public void SetStartValue(int value) {
            _startValue = value;
            SetValue(value);
        }

        /// <summary>
        /// Returns true only when the value differed from the start value; the value is set back
        /// either way.
        /// </summary>
        public bool Reset() {
            var result = (GetValue() != _startValue);
            SetValue(_startValue);
            return result;
        }

        public int Value {
            get { return GetValue(); }
            // Assignments are ignored for function counters, whose value comes only from
            // UpdateValue.
            set { if (_functie == null) {
                    SetValue(value); }
                }
        }

        /// <summary>
        /// Without a function, the current value goes back through SetValue unchanged. With one,
        /// Calc.F is invoked statically with the input list and its result is cast to int.
        /// </summary>
        public void UpdateValue(Dictionary<string, int> inputLijst) {
            var value = GetValue();
            if (_functie != null) {
                value = (int)_functie.Invoke(null, new object[] { inputLijst });
            }
            SetValue(value);
        }

        /// <summary>
        /// The global flag can be switched on here but never back off.
        /// </summary>
        public void UpdateGlobalVlag(bool deelVlag) {
            IsGlobal = IsGlobal || deelVlag;
        }

        /// <summary>
        /// Values of 1 or lower are ignored, so once a modulo above 1 is set it cannot be cleared
        /// this way.
        /// </summary>
        public void UpdateModulo(int value) {
            if (value > 1) {
                Modulo = value;
            }
        }

        public bool IsFunctieTeller {
            get { return _functie != null; }
        }

        /// <summary>
        /// Reports true until the first call with doReset true; calls with false leave the flag as
        /// it is.
        /// </summary>
        public bool IsNieuw(bool doReset) {
            bool result = _isNew;
            if (doReset) { _isNew = false; }
            return result;
        }
    }
}
