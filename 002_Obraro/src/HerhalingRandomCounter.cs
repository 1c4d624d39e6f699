/*
 * Reads every Herhaling element with a non-empty ID attribute from the XML document into one
 * counter per distinct ID, and counts how often each ID has been chosen. GetRandomID narrows the
 * counters to an inclusive string range. When several IDs qualify, it leaves out the current ID
 * and keeps those with the lowest count, then hands that set to RandomItem. Counts only grow
 * through RegisterKeuze, so the caller must register each ID it actually uses for the spreading to
 * work. ResetAantalKeerGekozen sets every count back to zero.
 */
using System;
using System.Linq;
using System.Xml;
using System.Collections.Generic;

namespace Obraro
{
    public class HerhalingRandomCounter
    {
        private class InternalCounter
        {
            public string ID
            {
                get;
                private set;
            }
            public int KeerGekozen
            {
                get;
                private set;
            }
            public InternalCounter(string id)
            {
                ID = id;
                KeerGekozen = 0;
            }
            public void Kies()
            {
                this.KeerGekozen++;
            }
            public void Reset()
            {
                this.KeerGekozen = 0;
            }
        }
        private List<InternalCounter> _counters = new List<InternalCounter>();
        public HerhalingRandomCounter(XmlNode root)
        {
            List<InternalCounter> counters = LeesHerhalingCounters(root);
            _counters.AddRange(counters);
        }
        public void ResetAantalKeerGekozen()
        {
            foreach (InternalCounter item in _counters)
            {
                item.Reset();
            }
        }
        public string GetRandomID(string curID, string minID, string maxID)
        {
            string ret = string.Empty;
            // Both bounds are inclusive and the comparison is case-sensitive: with minID "A" and
            // maxID "C", the IDs "A", "B" and "C" pass. The query is lazy, so each Count() and
            // later Where runs it again over _counters.
            IEnumerable<InternalCounter> result = _counters.Where(x => string.Compare(minID, x.ID, false) <= 0).Where(y => string.Compare(y.ID, maxID, false) <= 0);
            // No ID in range leaves ret at string.Empty.
            if (result.Count() == 0)
            {
            }
            else if (result.Count() == 1)
            {
                // A single candidate is returned even when it equals curID.
                ret = result.First().ID;
            }
            else
            {
                // Example: counts A=2, B=0, C=0 with curID "B" leave A and C. The minimum is 0, so
                // only C is in minList.
                int min = result.Where(x => !curID.IsGelijk(x.ID)).Min(c => c.KeerGekozen);
                var minList = result.Where(x => !curID.IsGelijk(x.ID)).Where(c => c.KeerGekozen == min);
                InternalCounter counter = minList.RandomItem();
                if (counter != null)
                {
                    ret = counter.ID;
                }
            }
            return ret;
        }
        public void RegisterKeuze(string id)
        {
            foreach (InternalCounter item in _counters)
            {
                // An id that matches no counter changes nothing.
                if (item.ID.IsGelijk(id))
                {
                    item.Kies();
                }
            }
        }
        private static List<InternalCounter> LeesHerhalingCounters(XmlNode root)
        {
            List<InternalCounter> ret = new List<InternalCounter>();

            if (root != null)
            {
                // An XPath starting with "//" searches the whole owner document, not only the
                // descendants of root.
                string XPath = "//Herhaling";
                XmlNodeList nodes = root.SelectNodes(XPath);
                foreach (XmlNode node in nodes)
                {
                    string id = XmlHelper.GetStringAttribute(node, "ID", string.Empty);
                    if (!string.IsNullOrEmpty(id))
                    {
                        // Duplicate IDs are kept once, in the order of their first occurrence.
                        InternalCounter bestaande = ret.FirstOrDefault(x => x.ID.IsGelijk(id));
                        if (bestaande == null)
                        {
                            InternalCounter counter = new InternalCounter(id);
                            ret.Add(counter);
                        }
                    }
                }
            }
            return ret;
        }
    }
}
