/*
 * Exposes level configuration read from XML: difficulty bounds, the root and section nodes, the
 * current and next repetition nodes, the finished level count, progress flags, the end-of-level
 * pause mode and a random counter.
 */
using System.Xml;

namespace Obraro
{
    public interface ILevelConfig
    {
        int MinMoeilijkheidsgraad { get; }
        int CurMoeilijkheidsgraad { get; }

        XmlNode RootNode { get; }
        XmlNode CurrentSectieNode { get; }
        XmlNode CurrentHerhalingNode { get; }
        XmlNode NextHerhalingNode { get; }

        int VoltooideLevels { get; }

        bool IsSpelStart { get; }
        bool IsNieuweSectie { get; }
        bool IsUitgespeeld { get; }
        bool IsLegeHerhaling { get; }

        enumPauzeEindeLevel PauzeNaLevelEinde { get; }

        HerhalingRandomCounter RandomCounter { get; }
    }
}
