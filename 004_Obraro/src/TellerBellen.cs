/*
 * Maps counter values to bubble animations loaded from numbered subdirectories of a path. Create
 * builds one Bellen per subdirectory whose name parses as an integer, keyed by that number, and
 * Start plays the entry for a given counter value. AddTellerBellen caches instances in a
 * dictionary by lowercased path.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace Obraro
{
    /// <summary>
    /// Een bel animatie gebaseerd op waardes van tellers in het spel
    /// </summary>
    public class TellerBellen : IWisbaar
    {
        public string Pad { get; private set; }
        public Dictionary<int, Bellen> Items = new Dictionary<int, Bellen>();

        private TellerBellen(string pad)
        {
            Pad = pad;
        }

        public static void AddTellerBellen(Dictionary<string, TellerBellen> lijst, string pad)
        {
            pad = pad.ToLower();
            // Empty paths and paths already present are skipped, so each lowercased path is loaded
            // only once.
            if ((pad != string.Empty) && (!lijst.ContainsKey(pad)))
            {
                TellerBellen item = TellerBellen.Create(pad, 100);
                if (item != null)
                {
                    lijst.Add(pad, item);
                }
            }
        }

        public static TellerBellen Create(string pad, double straal)
        {
            TellerBellen result = null;
            // The XML next to the directory, such as "x/punten.xml" for "x/punten", provides data
            // for any Bellen that did not read its own XML.
            string xmlPad = Path.ChangeExtension(pad, ".xml");
            if (pad != null)
            {
                if (ObraroDirectory.Exists(pad))
                {
                    result = new TellerBellen(pad);
                    foreach (string subPad in ObraroDirectory.GetDirectories(pad))
                    {
                        string hoofdMapNaam = Path.GetFileName(subPad);
                        // Names that do not parse fall back to int.MaxValue and are skipped.
                        var code = XmlHelper.GetIntValue(hoofdMapNaam, int.MaxValue);
                        if (code != int.MaxValue)
                        {
                            var item = Bellen.Create(subPad);
                            if (item != null && !item.IsXmlRead)
                            {
                                item.ReadXml(xmlPad);
                            }

                            if (item != null)
                            {
                                result.Items.Add(code, item);
                            }
                        }
                    }

                    // A directory without a usable numbered subdirectory yields null instead of an
                    // empty instance.
                    if (result.Items.Count() == 0)
                    {
                        result.Vernietig();
                        result = null;
                    }
                }
            }

            return result;
        }

        public void Schaal(double value)
        {
            foreach (var bel in this.Items.Values)
            {
                bel.Pars.Scale(value);
            }
        }

        public void Start(int tellerValue, Canvas belCanvas, Point center)
        {
            // A counter value without an animation does nothing.
            if (Items.ContainsKey(tellerValue))
            {
                var item = Items[tellerValue];
                Items[tellerValue].StartAnimatie(belCanvas, center);
            }
        }

        public void Vernietig()
        {
            Wisser.RuimopDictionairy(Items);
        }

        void IWisbaar.Vernietig()
        {
            Vernietig();
        }
    }
}
