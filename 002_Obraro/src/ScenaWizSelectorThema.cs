/*
 * Offers a list of theme names in the selector, preceded by a "< Geen >" choice. The names are
 * loaded with InitThemas, which must happen before StartSelectie, because StartSelectie calls
 * AddItems to build the buttons.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
namespace Obraro
{
    public class ScenaWizSelectorThema : ScenaWizSelectorBasis
    {
        List<string> _themas;

        //====================================================================================
        public ScenaWizSelectorThema(Window w) : base(w) 
        {
            _themas = new List<string>();
        }

        //------------------------------------------------------------------------------------
        public override void Vernietig()
        {
            base.Vernietig();
        }

        //------------------------------------------------------------------------------------
        public override string Title { get { return "Kies een thema."; } }

        //------------------------------------------------------------------------------------
        public void InitThemas(IEnumerable<string> themas)
        {
            // Replaces rather than appends, so repeated calls never duplicate themes.
            _themas.Clear();
            _themas.AddRange(themas);
        }

        //------------------------------------------------------------------------------------
        public override void AddItems()
        {
            // The "< Geen >" choice has an empty key. Picking it gives an empty SelectedKey with
            // IsCancelled false, while cancelling also empties the key but sets IsCancelled true;
            // only IsCancelled tells the two apart.
            var knop = TekenButton("< Geen >", 0.8 * LijstBreedte, 40);
            AddItem("", knop);
            
            foreach (string key in _themas)
            {
                knop = TekenButton(key, 0.8 * LijstBreedte, 40);
                AddItem(key, knop);
            }
        }

        //------------------------------------------------------------------------------------
        private Button TekenButton(string tekst, double width, double height)
        {
            Button btn = new Button();

            btn.Width = width;
            btn.Height = height;
            // Unlike the scenario selector, the margin is set here, so every theme button,
            // including "< Geen >", gets it.
            btn.Margin = new Thickness(10);

            var tb = new TextBlock() { Text = tekst, FontSize = (int)(0.4 * height) };
            btn.Content = tb;

            return btn;
        }
    }
}
