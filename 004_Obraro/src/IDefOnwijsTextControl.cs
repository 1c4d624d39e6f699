/*
 * Declares a text control's font size, face and color, its single-line mode, its line and overall
 * alignment, and its line height, width, height and center as relative values.
 */
namespace Obraro
{
    public interface IDefOnwijsTextControl
    {
        double FontSize { get; set; }
        string FontFace { get; set; }
        string FontKleur { get; set; }

        bool IsSingleLine { get; set; }
        enumAlign RegelAlignment { get; set; }
        enumAlign TotalAlignment { get; set; }

        double RelRegelHoogte { get; set; }

        double RelTekstBreedte { get; set; }
        double RelTekstHoogte { get; set; }
        double RelTekstCenterX { get; set; }
        double RelTekstCenterY { get; set; }
    }
}
