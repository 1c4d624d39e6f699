/*
 * Declares read-only text-format values; unlike the feeder interface, it gives an absolute
 * FontSize and carries no text or relative geometry.
 */
namespace Obraro
{
    public interface IOnwijsTextControlFormat
    {
        double FontSize { get; }
        string FontFace { get; }
        string FontKleur { get; }
        bool IsSingleLine { get; }
        enumAlign RegelAlignment { get; }
        enumAlign TotalAlignment { get; }
    }
}
