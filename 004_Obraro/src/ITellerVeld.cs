/*
 * Exposes a counter field's value as a string, together with its field type.
 */
namespace Obraro
{
    public interface ITellerVeld
    {
        string Value { get; }
        enumSpelTellerVeldType VeldType { get; }
    }
}
