/*
 * Declares one check on a single section XML node, returning a string.
 */
using System.Xml;

namespace Obraro
{
    public interface ISectieChecker
    {
        string Check(XmlNode sectieNode);
    }
}
