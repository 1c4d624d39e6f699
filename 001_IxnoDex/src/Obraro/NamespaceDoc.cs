using System.Runtime.CompilerServices;
namespace Obraro
{
    /// <summary>
    /// Empty holder type for the Obraro namespace; it declares no members.
    /// </summary>
    class NamespaceDoc
    {
    }
}
