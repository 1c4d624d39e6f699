namespace Obraro
{
    public static class TextControlHelper
    {
        /// <summary>
        /// Builds a text control of the given size and fills it with the text before returning it.
        /// </summary>
        public static OnwijsTextControl Create(IDefOnwijsTextControl def, string tekst, double breedte, double hoogte) 
        {
            OnwijsTextControl ctrlNaamplaatje = new OnwijsTextControl(def, breedte, hoogte);
            ctrlNaamplaatje.Fill(tekst);
            return ctrlNaamplaatje;
        }
    }
}
