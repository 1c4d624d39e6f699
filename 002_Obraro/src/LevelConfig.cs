/*
 * Tracks which section and which repetition of the XML configuration the game is at, and picks the
 * next one. SelectNextLevel searches forward for a match, either by ID or by minimum difficulty;
 * it stores the result in the Next fields and sets the start, played-out and new-section flags.
 * AcceptNextLevel then moves that choice into the Current fields and updates the completed-level
 * counters, so the two must be called in that order. Indices here are zero-based, while the
 * XmlHelper lookups take one-based numbers, which is why each call adds 1.
 */
using Obraro;
using System;
using System.Xml;

namespace Obraro
{
    public class LevelConfig : ILevelConfig
    {
        #region Config data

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

        #endregion Config data

        #region Index aan:

        /// <summary>
        /// -1 until the first AcceptNextLevel.
        /// </summary>
        public int CurSectieIndex = -1;
        public int CurHerhalingIndex = -1;

        private int _nextSectieIndex = 0;
        /// <summary>
        /// Starting at -1 makes the first search step land on repetition 0 of section 0.
        /// </summary>
        private int _nextHerhalingIndex = -1;

        #endregion Index aan:

        #region Constructor

        public LevelConfig(int minMoeilijkheidsgraad)
        {
            MinMoeilijkheidsgraad = minMoeilijkheidsgraad;

            CurrentSectieNode = null;
            CurrentHerhalingNode = null;

            NextSectieNode = null;
            NextHerhalingNode = null;

            RootNode = null;
            RandomCounter = new HerhalingRandomCounter(XmlHelper.ConfigRoot);
        }

        #endregion Constructor

        #region Read config

        /// <summary>
        /// -1 when there is no current repetition; 1 when the attribute is missing.
        /// </summary>
        public int CurMoeilijkheidsgraad
        {
            get
            {
                var res = -1;

                if (CurrentHerhalingNode != null)
                {
                    res = XmlHelper.GetIntAttributeValue(CurrentHerhalingNode, "Moeilijkheidsgraad", 1);
                }

                return res;
            }
        }

        /// <summary>
        /// True when there is no current repetition.
        /// </summary>
        public bool IsLegeHerhaling
        {
            get
            {
                var res = true;

                if (CurrentHerhalingNode != null)
                {
                    res = XmlHelper.GetBoolAttributeValue(CurrentHerhalingNode, "IsLeeg", false);
                }

                return res;
            }
        }

        /// <summary>
        /// WachtOpKnop is used when the attribute is missing.
        /// </summary>
        public enumPauzeEindeLevel PauzeNaLevelEinde
        {
            get
            {
                var res = XmlHelper.GetEnumValue<enumPauzeEindeLevel>(CurrentHerhalingNode, "EindeLevelPauze", enumPauzeEindeLevel.WachtOpKnop);

                return res;
            }
        }

        #endregion Read config

        /// <summary>
        /// An empty or unknown ID falls back to the difficulty search. In a difficulty search, a
        /// sequence number that does not advance means the search wrapped, which marks the game as
        /// played out: previous 5 and next 2 with no ID gives IsUitgespeeld true. A new section is
        /// also flagged at game start or when played out.
        /// </summary>
        public void SelectNextLevel(string herhalingID, int moeilijkheidsGraad)
        {
            var vorig = XmlHelper.GetHerhalingVolgNr(CurrentHerhalingNode);

            // A negative value, such as the -1 passed for button-driven transitions, leaves the
            // minimum unchanged.
            if (moeilijkheidsGraad >= 0)
            {
                MinMoeilijkheidsgraad = moeilijkheidsGraad;
            }

            if (herhalingID == string.Empty || XmlHelper.GetHerhalingNode(herhalingID) == null)
            {
                NextHerhalingNode = DoSelectNextLevelIndices(TestMoeilijkheidsgraad);
            }
            else
            {
                NextHerhalingNode = DoSelectNextLevelIndices((i, j) => TestID(i, j, herhalingID));
            }

            var nieuw = XmlHelper.GetHerhalingVolgNr(NextHerhalingNode);

            IsSpelStart = vorig == -1;
            IsUitgespeeld = vorig >= nieuw && herhalingID == string.Empty;
            IsNieuweSectie = CurSectieIndex != _nextSectieIndex || IsSpelStart || IsUitgespeeld;
        }

        public void AcceptNextLevel()
        {
            // The count restarts at game start or after playing out. Repetitions marked IsLeeg are
            // not counted.
            if (IsSpelStart || IsUitgespeeld)
            {
                VoltooideLevels = 0;
            }
            else if(!XmlHelper.GetBoolAttributeValue(NextHerhalingNode, "IsLeeg", false))
            {
                VoltooideLevels++;
            }

            if (IsNieuweSectie)
            {
                VoltooideLevelsInHuidigeSectie = 0;
            }
            else
            {
                VoltooideLevelsInHuidigeSectie++;
            }

            CurSectieIndex = _nextSectieIndex;
            CurHerhalingIndex = _nextHerhalingIndex;
            CurrentHerhalingNode = NextHerhalingNode;
            // The section node is fetched by its one-based number.
            CurrentSectieNode = XmlHelper.GetSectieNode(CurSectieIndex + 1);
            RootNode = XmlHelper.ConfigRoot;

            var cur = XmlHelper.GetStringAttribute(CurrentHerhalingNode, "ID", string.Empty);
            // The chosen repetition's ID is recorded with RandomCounter.
            RandomCounter.RegisterKeuze(cur);
        }

        /// <summary>
        /// Each step moves to the next repetition in the section, or to the first repetition of the
        /// next section, or wraps to (0,0) and raises wrapCount. The search starts just after the
        /// last position tested and stops at the first match. After the second wrap it returns
        /// null, and the indices stay where the search stopped. Example: with sections of 2 and 3
        /// repetitions, position (0,1) steps to (1,0).
        /// </summary>
        private XmlNode DoSelectNextLevelIndices(Func<int, int, bool> voorwaarde)
        {
            XmlNode res = null;

            bool ok = false;
            int wrapCount = 0;

            while (!ok && wrapCount < 2)
            {
                if (_nextHerhalingIndex == -1)
                {
                    _nextHerhalingIndex++;
                }
                else if (_nextHerhalingIndex < XmlHelper.GetSectieHerhalingNodeCount(_nextSectieIndex + 1) - 1)
                {
                    _nextHerhalingIndex++;
                }
                else if (_nextSectieIndex < XmlHelper.GetSectieNodeCount() - 1)
                {
                    _nextHerhalingIndex = 0;
                    _nextSectieIndex++;
                }
                else
                {
                    _nextHerhalingIndex = 0;
                    _nextSectieIndex = 0;
                    wrapCount++;
                }

                ok = voorwaarde(_nextSectieIndex, _nextHerhalingIndex);
            }

            if (ok)
            {
                res = XmlHelper.GetHerhalingNode(_nextSectieIndex+1, _nextHerhalingIndex+1);
            }

            return res;
        }

        private bool TestMoeilijkheidsgraad(int sectieIndex, int herhalingsIndex)
        {
            // A repetition matches when its difficulty is at least the current minimum.
            return XmlHelper.GetMoeilijkheisgraad(sectieIndex + 1, herhalingsIndex + 1) >= MinMoeilijkheidsgraad;
        }

        private bool TestID(int sectieIndex, int herhalingsIndex, string id)
        {
            return XmlHelper.GetHerhalingID(sectieIndex + 1, herhalingsIndex + 1) == id;
        }
    }
}
