/*
 * Holds one scenario parameter: its position, name, description, data type and, once filled, its
 * value. Vul checks an incoming string against the data type and either stores it or returns an
 * error message.
 */
using System;

namespace Obraro
{
    public class ScenarioArg
    {
        /// CONSTRUCTOR

        public ScenarioArg(string naam, string omschrijving, enumScenarioArgType dt, int index)
        {
            Index = index;
            Naam = naam;
            Omschrijving = omschrijving;
            DataType = dt;
        }

        /// <summary>
        /// Kwis registers each argument with whether it must be given and the value used when not.
        /// </summary>
        public ScenarioArg(string naam, string omschrijving, enumScenarioArgType dt, int index, bool isVerplicht, string standaardWaarde)
            : this(naam, omschrijving, dt, index)
        {
            IsVerplicht = isVerplicht;
            StandaardWaarde = standaardWaarde;
        }

        /// <summary>
        /// These defaults apply when the four-argument constructor is used, which is the one
        /// ScenarioBase.RegisterArg calls, so such arguments count as required with an empty
        /// default.
        /// </summary>
        public bool IsVerplicht { get; private set; } = true;

        public string StandaardWaarde { get; private set; } = string.Empty;

        /// EIGENSCHAPPEN

        public int Index { get; private set; }

        public string Naam { get; private set; }

        public string Omschrijving { get; private set; }

        public enumScenarioArgType DataType { get; private set; }

        /// <summary>
        /// Stays null until a call to Vul stores a value.
        /// </summary>
        public string Value { get; private set; }

        /// ACTIES

        public string Vul(string value)
        {
            // An empty return means success. For an integer argument, "12" is stored, while "abc"
            // at Index 0 leaves Value unchanged and returns a message naming parameter 1. Types
            // other than integer and tekst store nothing and report no error.
            string fout = string.Empty;
            if (DataType == enumScenarioArgType.integer)
            {
                if (XmlHelper.IsInt(value))
                    Value = value;
                else
                    fout = "De opgegeven waarde " + Lib.Kootjes(value) + " voor parameter " + (Index + 1).ToString() + " is geen integer.";
            }
            else if (DataType == enumScenarioArgType.tekst)
            {
                Value = value;
            }
            return fout;
        }
    }
}
