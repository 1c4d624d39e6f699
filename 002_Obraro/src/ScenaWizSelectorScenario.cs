/*
 * Turns a sequence of scenario names into selector buttons, one per name, using the name itself as
 * the key. The panel, title and result handling come from ScenaWizSelectorBasis; this class
 * supplies only the title text and the button list.
 */
using Obraro;
using System.Windows;
using System.Windows.Controls;
using System.Collections.Generic;

namespace Obraro
{
    #region Subklasse scenawizselector scenario
    public class ScenaWizSelectorScenario : ScenaWizSelectorBasis
    {
        IEnumerable<string> _scenarios;

        //====================================================================================
        public ScenaWizSelectorScenario(Window w, IEnumerable<string> scenarios) : base(w) 
        {
            _scenarios = scenarios;
        }

        //------------------------------------------------------------------------------------
        public override void Vernietig()
        {
            base.Vernietig();
        }

        //------------------------------------------------------------------------------------
        public override string Title { get { return "Kies een scenario."; } }

        //------------------------------------------------------------------------------------
        public override void AddItems()
        {
            // The sequence is enumerated anew on each StartSelectie, so it reflects its contents
            // at that moment.
            foreach (string key in _scenarios)
            {
                // Buttons take 80% of the list width and are 40 high.
                var knop = TekenButton(key, 0.8*LijstBreedte, 40);
                knop.Margin = new Thickness(10);
                AddItem(key, knop);
            }
        }

        //------------------------------------------------------------------------------------
        private Button TekenButton(string tekst, double width, double height)
        {
            Button btn = new Button();

            btn.Width = width;
            btn.Height = height;

            // The font size is 0.4 * 40 = 16 for the 40 high buttons used here.
            var tb = new TextBlock() { Text = tekst, FontSize = (int)(0.4 * height) };
            btn.Content = tb;

            return btn;
        }
    }
    #endregion Subklasse scenawizselector scenario
}
