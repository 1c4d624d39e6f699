
/*
 * Declares a key-value pair whose key is read-only and whose value can be set.
 */
namespace Obraro
{
    public interface IKVpair
    {
        string Key { get; }
        string Value { get; set; }
    }
}
