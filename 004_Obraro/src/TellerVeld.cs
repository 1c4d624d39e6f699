/*
 * A numbered text field of a counter that keeps its start value and current value. Every SetValue
 * is also written to the data path, when one is given.
 */
using System;

namespace Obraro
{
    public class TellerVeld : ITellerVeld
    {
        private string _curValue;
        private string _startValue;
        private enumSpelTellerVeldType _veldType;
        private string _dataPad;

        #region publieke members

        public int VeldNummer { get; private set; }

        #endregion

        #region construction/destruction

        public TellerVeld(int veldNummer, string startValue, enumSpelTellerVeldType veldType, string dataPad)
        {
            VeldNummer = veldNummer;
            _curValue = startValue;
            _startValue = startValue;
            _veldType = veldType;
            _dataPad = dataPad;
        }

        #endregion

        #region ITellerVeld interface

        public enumSpelTellerVeldType VeldType
        {
            get { return _veldType; }
        }

        public string Value
        {
            get
            {
                return _curValue;
            }
        }

        public string TextValue
        {
            get
            {
                // TextValue maps a null value to an empty string, while Value can still return
                // null.
                string result = (_curValue == null) ? string.Empty : _curValue.ToString();
                if (result == null)
                    result = String.Empty;
                return result;
            }
        }

        public void SetValue(string value)
        {
            _curValue = value;
            // The write happens even when the value is the same as before.
            if (!String.IsNullOrEmpty(_dataPad))
            {
                ScoreIO.WriteVeld(_dataPad, VeldNummer, _curValue);
            }
        }


        #endregion
    }
}
