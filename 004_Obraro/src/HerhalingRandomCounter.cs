/*
 * Keeps a pick count for each distinct Herhaling ID read from an XML document and uses those
 * counts to choose a next ID within a string range. The constructor loads the counters once.
 * GetRandomID prefers the least-picked candidate other than the current one. RegisterKeuze raises
 * a count after a choice, and ResetAantalKeerGekozen sets every count back to zero. Callers must
 * register their choice themselves; otherwise all counts stay at zero and every candidate ties.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;

namespace Obraro
{
    public class HerhalingRandomCounter
    {
        /// <summary>
        /// Pick count for one ID. The ID is fixed at construction, and only Kies and Reset change
        /// the count.
        /// </summary>
        private class InternalCounter
        {
            public string ID { get; private set; }
            public int KeerGekozen { get; private set; }

            public InternalCounter(string id)
            {
                ID = id;
                KeerGekozen = 0;
            }

            public void Kies()
            {
                KeerGekozen += 1;
            }

            public void Reset()
            {
                KeerGekozen = 0;
            }
        }

        private List<InternalCounter> _counters = new List<InternalCounter>();

        public HerhalingRandomCounter(XmlNode root)
        {
            var counters = LeesHerhalingCounters(root);
            _counters.AddRange(counters);
        }

        public void ResetAantalKeerGekozen()
        {
            foreach (var counter in _counters)
                counter.Reset();
        }

        public string GetRandomID(string curID, string minID, string maxID)
        {
            var gekozenID = string.Empty;

            // kandidaten binnen het bereik bepalen
            var kandidaten = _counters
                .Where(x => string.Compare(minID, x.ID, false) <= 0)
                .Where(y => string.Compare(y.ID, maxID, false) <= 0);

            // kandidaten is a deferred query that is re-run for each Count and First. The range is
            // inclusive and uses culture-sensitive, case-sensitive comparison: with IDs A, B and
            // C, a minID of A and a maxID of B yield A and B. No candidates returns the empty
            // string, and a single candidate is returned even if it equals curID.
            if (kandidaten.Count() == 1)
            {
                gekozenID = kandidaten.First().ID;
            }
            else if (kandidaten.Count() > 1)
            {
                // minst gekozen herhaling, ongelijk aan de huidige
                int minKeerGekozen = kandidaten
                    .Where(x => !Lib.IsGelijk(curID, x.ID))
                    .Min(c => c.KeerGekozen);
                // These are the candidates other than curID that are tied at the lowest count. For
                // example, counts A=2, B=0 and C=0 with curID B leave only C.
                var minstGekozen = kandidaten
                    .Where(x => !Lib.IsGelijk(curID, x.ID))
                    .Where(c => c.KeerGekozen == minKeerGekozen);

                var keuze = Lib.RandomFuncs.RandomItem(minstGekozen);
                // If RandomItem gives null, the result stays the empty string.
                if (keuze != null)
                    gekozenID = keuze.ID;
            }
            return gekozenID;
        }

        public void RegisterKeuze(string id)
        {
            foreach (var counter in _counters)
            {
                if (Lib.IsGelijk(counter.ID, id))
                    counter.Kies();
            }
        }

        private static List<InternalCounter> LeesHerhalingCounters(XmlNode root)
        {
            var counters = new List<InternalCounter>();
            if (root != null)
            {
                // The XPath starts with //, so it matches Herhaling elements anywhere in root's
                // document, not only below root. A null root yields an empty list. Nodes without
                // an ID, or with an empty one, are skipped, and for duplicate IDs the first is
                // kept.
                var nodes = root.SelectNodes("//Herhaling");
                foreach (XmlNode node in nodes)
                {
                    string id = XmlHelper.GetStringAttribute(node, "ID", string.Empty);
                    if (!string.IsNullOrEmpty(id))
                    {
                        // elke herhaling maar eenmaal opnemen
                        if (counters.FirstOrDefault(x => Lib.IsGelijk(x.ID, id)) == null)
                            counters.Add(new InternalCounter(id));
                    }
                }
            }
            return counters;
        }
    }
}
