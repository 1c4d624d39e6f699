/*
 * Declares one check on a root XML node, given CheckData, returning a string.
 */
using System.Xml;

namespace Obraro
{
    public interface IRootNodeChecker
    {
        string Check(
            XmlNode rootNode, 
            CheckData data);
    }
}
