/*
 * Tracks which section and repetition of the game configuration is played now and which comes
 * next, using zero-based indices that become one-based positions for XmlHelper. SelectNextLevel
 * moves a cursor that persists between calls to the next matching repetition and sets the start,
 * played-out and new-section flags. AcceptNextLevel then commits the cursor as current, updates
 * the completed-level counters and loads the section node. Properties read difficulty, emptiness
 * and pause mode from the current repetition node.
 */
using System;
using System.Xml;

namespace Obraro
{
    public class LevelConfig: ILevelConfig
    {
        public int MinMoeilijkheidsgraad { get; private set; }
        public int VoltooideLevels { get; private set; }
        public int VoltooideLevelsInHuidigeSectie { get; private set; }

        public XmlNode RootNode { get; private set; }
        public XmlNode CurrentSectieNode { get; private set; }
        public XmlNode CurrentHerhalingNode { get; private set; }
        public XmlNode NextSectieNode { get; private set; }
        public XmlNode NextHerhalingNode { get; private set; }

        public bool IsSpelStart { get; private set; }
        public bool IsNieuweSectie { get; private set; }
        public bool IsUitgespeeld { get; private set; }
        public HerhalingRandomCounter RandomCounter { get; private set; }

        /// <summary>
        /// Zero-based positions; a repetition index of -1 means none chosen yet, so the first
        /// selection lands on repetition 0 of section 0.
        /// </summary>
        public int CurSectieIndex = -1;
        public int CurHerhalingIndex = -1;
        private int _nextSectieIndex = 0;
        private int _nextHerhalingIndex = -1;

        public LevelConfig(int minMoeilijkheidsgraad)
        {
            this.MinMoeilijkheidsgraad = minMoeilijkheidsgraad;
            CurrentSectieNode = null;
            CurrentHerhalingNode = null;
            NextSectieNode = null;
            NextHerhalingNode = null;
            RootNode = null;
            RandomCounter = new HerhalingRandomCounter(XmlHelper.ConfigRoot);
        }

        /// <summary>
        /// -1 without a current repetition; otherwise the Moeilijkheidsgraad attribute, with 1 as
        /// fallback.
        /// </summary>
        public int CurMoeilijkheidsgraad
        {
            get
            {
                int result = -1;
                if (this.CurrentHerhalingNode != null)
                {
                    result = XmlHelper.GetIntAttributeValue(this.CurrentHerhalingNode, "Moeilijkheidsgraad", 1);
                }
                return result;
            }
        }

        /// <summary>
        /// Without a current repetition the level counts as empty.
        /// </summary>
        public bool IsLegeHerhaling
        {
            get
            {
                bool result = true;
                if (this.CurrentHerhalingNode != null)
                {
                    result = XmlHelper.GetBoolAttributeValue(this.CurrentHerhalingNode, "IsLeeg", false);
                }
                return result;
            }
        }

        public enumPauzeEindeLevel PauzeNaLevelEinde
        {
            get
            {
                return XmlHelper.GetEnumValue<enumPauzeEindeLevel>(CurrentHerhalingNode, "EindeLevelPauze", enumPauzeEindeLevel.WachtOpKnop);
            }
        }

        // deze wordt/kan meerdere keren aangeroepen voordat AcceptNextLevel wordt aangeroepen
        public void SelectNextLevel(string herhalingID, int moeilijkheidsGraad)
        {
            int curLevelNr = XmlHelper.GetHerhalingVolgNr(this.CurrentHerhalingNode);
            // A non-negative difficulty becomes the new minimum and -1 keeps the old one; an empty
            // or unknown ID selects the next repetition reaching that minimum, any other ID the
            // next repetition with that ID.
            if (moeilijkheidsGraad >= 0) { this.MinMoeilijkheidsgraad = moeilijkheidsGraad; }

            if (herhalingID == string.Empty || XmlHelper.GetHerhalingNode(herhalingID) == null) // normale st: moeilijkheidsgraad en nog niet uitgespeeld
            {
                NextHerhalingNode = DoSelectNextLevelIndices(this.TestMoeilijkheidsgraad);
            }
            else // specifieke ID en nog niet uitgespeeld
            {
                NextHerhalingNode = DoSelectNextLevelIndices((x, y) => this.TestID(x, y, herhalingID));
            }

            // Played out means no ID was given and the chosen repetition's sequence number is not
            // above the current one, as after a wrap: current 7 and next 2 gives true. The section
            // is new at game start, when the section index changes, or when played out.
            int nextLevelNr = XmlHelper.GetHerhalingVolgNr(this.NextHerhalingNode);
            this.IsSpelStart = (curLevelNr == -1);
            this.IsUitgespeeld = (curLevelNr >= nextLevelNr && herhalingID == string.Empty);
            this.IsNieuweSectie = !(CurSectieIndex == _nextSectieIndex && !IsSpelStart) || IsUitgespeeld;
        }
        /// <summary>
        /// Meant to follow SelectNextLevel. The total resets at game start or after playing out and
        /// otherwise grows only for repetitions not marked IsLeeg; the per-section count resets on
        /// a new section.
        /// </summary>
        public void AcceptNextLevel()
        {
            if (this.IsSpelStart || this.IsUitgespeeld)
            {
                VoltooideLevels = 0;
            }
            else if (!XmlHelper.GetBoolAttributeValue(NextHerhalingNode, "IsLeeg", false)) 
            {
                VoltooideLevels += 1;
            }

            // eerste reset doen
            if (this.IsNieuweSectie)
            {
                VoltooideLevelsInHuidigeSectie = 0;
            }
            else
            {
                VoltooideLevelsInHuidigeSectie += 1;
            }

            CurSectieIndex = _nextSectieIndex;
            CurHerhalingIndex = _nextHerhalingIndex;
            this.CurrentHerhalingNode = this.NextHerhalingNode;

            CurrentSectieNode = XmlHelper.GetSectieNode(CurSectieIndex + 1);
            this.RootNode = XmlHelper.ConfigRoot;

            string curHerhalingID = XmlHelper.GetStringAttribute(CurrentHerhalingNode, "ID", string.Empty);
            // Registers the chosen repetition ID with RandomCounter.
            RandomCounter.RegisterKeuze(curHerhalingID);
        }

        /// <summary>
        /// Steps the cursor and tests each position with voorwaarde: next repetition in the
        /// section, else first repetition of the next section, else wrap to (0,0) and count the
        /// wrap. It stops at the first match, or after the second wrap returns null. With sections
        /// of 3 and 2 repetitions, (0,2) steps to (1,0) and (1,1) wraps to (0,0). The cursor stays
        /// where the search stopped.
        /// </summary>
        private XmlNode DoSelectNextLevelIndices(Func<int, int , bool> voorwaarde)
        {
            XmlNode resultNode = null;
            bool isAlreadyTested = false;
            int teller = 0;
            while (!isAlreadyTested && teller < 2)
            {
                if (_nextHerhalingIndex == -1)
                {
                    _nextHerhalingIndex++;
                }
                else if (_nextHerhalingIndex + 1 < XmlHelper.GetSectieHerhalingNodeCount(_nextSectieIndex + 1))
                {
                    _nextHerhalingIndex++;
                }
                else if (_nextSectieIndex + 1 < XmlHelper.GetSectieNodeCount())
                {
                    _nextHerhalingIndex = 0;
                    _nextSectieIndex++;
                }
                else
                {
                    _nextHerhalingIndex = 0;
                    _nextSectieIndex = 0;
                    teller++;
                }
                isAlreadyTested = voorwaarde(_nextSectieIndex, _nextHerhalingIndex);
            }

            if (isAlreadyTested)
            {
                resultNode = XmlHelper.GetHerhalingNode(_nextSectieIndex + 1, _nextHerhalingIndex + 1);
            }

            return resultNode;
        }

        /// <summary>
        /// Matches repetitions whose difficulty is at least the current minimum.
        /// </summary>
        private bool TestMoeilijkheidsgraad(int sectieIndex, int herhalingsIndex) {
            return XmlHelper.GetMoeilijkheisgraad(sectieIndex + 1, herhalingsIndex + 1) >= MinMoeilijkheidsgraad;
        }
        private bool TestID(int sectieIndex, int herhalingsIndex, string id)
        {
            return XmlHelper.GetHerhalingID(sectieIndex + 1, herhalingsIndex + 1) == id;
        }
    }
}
