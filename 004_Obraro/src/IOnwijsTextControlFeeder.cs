/*
 * Declares read-only getters that a text control reads for its text, font face, colour, line mode,
 * alignments and relative line height, text size and centre position.
 */
namespace Obraro
{
    public interface IOnwijsTextControlFeeder
    {
        string Tekst { get; }
        string FontFace { get; }
        string FontKleur { get; }
        bool IsSingleLine { get; }
        enumAlign RegelAlignment { get; }
        enumAlign TotalAlignment { get; }

        double RelRegelHoogte { get; }
        double RelTekstBreedte { get; }
        double RelTekstHoogte { get; }
        double RelTekstCenterX { get; }
        double RelTekstCenterY { get; }
    }
}
