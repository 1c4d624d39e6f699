/*
 * Reads a Toetsen group from XML: a shift in x and y and a scale factor, defaulting to 0, 0 and 1.
 * It then builds each direct Toets child with this group as parent, so every key's centre and
 * width are transformed by the group. The keys end up in Toetsen, which DefInvoerPad appends to
 * its own key list.
 */
using System.Collections.Generic;
using System.Xml;

namespace Obraro
{
    public class DefToetsen
    {
        #region attributen/elementen/collecties die relevant zijn voor de node(n) zelf.
        [Nd("ndInvoerPad", "Groep toetsen.", enumKardinaliteit.Onbepaald)]
        public const string ndToetsen = "Toetsen";

        [AttStd("ndToetsen", "Parameter voor verplaatsen van de groep toetsen in de x-richting.", enumAttType.Double, DefaultValue = 0)]
        public const string atSchuifX = "SchuifX";
        [AttStd("ndToetsen", "Parameter voor verplaatsen van de groep toetsen in de y-richting.", enumAttType.Double, DefaultValue = 0)]
        public const string atSchuifY = "SchuifY";
        [AttStd("ndToetsen", "Parameter voor schalen van de groep toetsen.", enumAttType.Double, DefaultValue = 1)]
        public const string atSchaalFactor = "SchaalFactor";

        public double SchuifX { get; private set; }
        public double SchuifY { get; private set; }
        public double SchaalFactor { get; private set; }

        public List<DefToets> Toetsen = new List<DefToets>();
        #endregion

        public DefToetsen(XmlNode node)
        {
            // These three values are set before the loop below because each DefToets reads
            // SchaalFactor, SchuifX and SchuifY from this instance in its constructor.
            SchuifX = XmlHelper.GetDoubleAttributeValue(node, atSchuifX, 0.0);
            SchuifY= XmlHelper.GetDoubleAttributeValue(node, atSchuifY, 0.0);
            SchaalFactor= XmlHelper.GetDoubleAttributeValue(node, atSchaalFactor, 1.0);
            //-------------
            XmlNodeList nodes = DefToets.GetToetsNodes(node);
            foreach (XmlNode toetsNode in nodes)
                Toetsen.Add(new DefToets(toetsNode, this));
        }
        public static XmlNodeList GetToetsNodes(XmlNode node)
        {
            return node.SelectNodes(ndToetsen);
        }
    }
}
