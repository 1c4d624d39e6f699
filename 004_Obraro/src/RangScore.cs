/*
 * Holds one ranking entry (a numeric value, a display name and a combined name-plus-data text) and
 * converts between an entry and a pipe-separated line. Entries built by the constructor count as
 * new. LineToScore marks parsed lines as not new, so ranking can order ties between new and stored
 * scores.
 */
using System;

namespace Obraro
{
    public class RangScore
    {              
        public bool IsNew { get; private set; }
        public bool NameIsUpdated { get; private set; }
        public string Naam
        {
            get { return _name; }
            set { _name = value; this.NameIsUpdated = true; }
        }
        private string _name = "Nieuw";

        public string NaamPlusData
        {
            get { return _namePlusData; }
            set { _namePlusData = value; }
        }
        private string _namePlusData = "";

        public int Value;                
        public int Rank;

        public RangScore(int value, string name)
        {
            this.IsNew = true;
            this.NameIsUpdated = false;
            
            this.Value = value;
            this.Rank = -1;
            // Assigns the field directly so NameIsUpdated stays false; only the Naam setter marks
            // a name as changed.
            _name = name;
        }

        public string GetLine()
        {
            // For value 12 and text "naam|x" this gives "12|naam|x", and LineToScore then takes
            // "naam" from the second field as the name.
            return this.Value.ToString() + '|' + _namePlusData;
        }

        public static RangScore LineToScore(string line)
        {
            RangScore score = null;
            if (line != null)
            {
                var parts = line.Split('|');
                if (parts.Length >= 2)
                {
                    int value;
                    if (Int32.TryParse(parts[0], out value))
                    {
                        string name = parts[1];
                        score = new RangScore(value, name);
                        score.IsNew = false;
                    }
                }
            }
            return score;
        }
    }
}
