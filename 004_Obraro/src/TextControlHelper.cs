/*
 * Builds a text control of the given size from a definition and immediately fills it with the
 * given text.
 */
namespace Obraro
{
    public static class TextControlHelper
    {
        public static ObraroTextControl Create(IDefOnwijsTextControl def, string tekst, double breedte, double hoogte) 
        {
            ObraroTextControl ctrlNaamplaatje = new ObraroTextControl(def, breedte, hoogte);
            ctrlNaamplaatje.Fill(tekst);
            return ctrlNaamplaatje;
        }
    }
}
