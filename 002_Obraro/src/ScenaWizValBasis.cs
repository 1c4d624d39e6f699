/*
 * Base for one validation step shown as rows in a StackPanel. The constructor calls the subclass's
 * DoTekenInvoerGrid to draw the input row, usually built from DoTekenLabel, DoTekenInputControl
 * and DoTekenButton, and then adds a feedback row beneath it. Any text change in the input box
 * asks the owning validator to start validation. Valideer runs the subclass's DoValideer, updates
 * enabling and returns ValidatieFlag. Only WriteFeedback sets ValidatieFlag, so DoValideer must
 * call it to report a result.
 */
using Obraro;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace Obraro
{
    public abstract class ScenaWizValBasis : IWisbaar
    {
        public const int cStapRegelHoogte = 30;
        public const int labelBreedte = 100;
        public const int cStapKnopGridBreedte = 60;
        public const int cStapKnopBreedte = 50;
        public const int cStapKnopHoogte = 20;

        protected Grid _invoerGrid;
        protected TextBox _inputCtrl;
        protected TextBlock _feedbackCtrl; 

        //------------------------------------------------------------------------------------
        protected abstract Grid DoTekenInvoerGrid(StackPanel parent);
        protected abstract void DoValideer();
        protected abstract string ToolTipStap { get; }

        //------------------------------------------------------------------------------------
        public string PropertyName { get; private set; }
        public int Index { get; private set; }
        /// <summary>
        /// Starts false and changes only through WriteFeedback: true after a message without error,
        /// false after an error.
        /// </summary>
        public bool ValidatieFlag { get; private set; }
        public ScenaWizValidator Validator { get; private set; }

        //====================================================================================
        public ScenaWizValBasis(ScenaWizValidator parent, StackPanel container, string propertyName, int index)
        {
            Validator = parent;
            PropertyName = propertyName;
            Index = index;
            // DoTekenInvoerGrid and, through DoTekenLabel, ToolTipStap run from this base
            // constructor before the subclass constructor body, so they must not rely on fields
            // that body sets. WriteFeedback must not be called from them either, since
            // _feedbackCtrl is created only on the next line.
            _invoerGrid = DoTekenInvoerGrid(container);
            _feedbackCtrl = CreateRegelFeedback(container, "");
        }

        //------------------------------------------------------------------------------------
        public virtual void Vernietig()
        {
            Validator = null;
            _feedbackCtrl = null;
            
            // Detaches the change handler and drops references; the controls themselves stay in
            // their panel.
            if (_inputCtrl != null)
            { 
                _inputCtrl.TextChanged -= _inputCtrl_TextChanged;
                _inputCtrl = null;
            }
        }

        //------------------------------------------------------------------------------------
        public bool Valideer(bool hasProject)
        {
            DoValideer();
            // Enabling follows validation, so a subclass can base its EnableControls on state set
            // during DoValideer.
            EnableControls(hasProject);

            return ValidatieFlag;
        }

        //------------------------------------------------------------------------------------
        public string Value 
        { 
            // Returns an empty string when the subclass drew no input box; setting the value then
            // has no effect.
            get 
            {
                string result = string.Empty;

                if (_inputCtrl != null)
                {
                    result = _inputCtrl.Text;
                }

                return result; 
            }
            set
            {
                if (_inputCtrl != null)
                {
                    // Changing the text raises TextChanged, which starts validation through the
                    // validator.
                    _inputCtrl.Text = value;
                }
            }
        }

        //------------------------------------------------------------------------------------
        public virtual void ClearInput()
        {
            if (_inputCtrl != null)
            {
                // Emptying a non-empty box also raises TextChanged and so starts validation
                // through the validator.
                _inputCtrl.Text = string.Empty;
            }
            DoValideer();   // even geen feedback

            if (_feedbackCtrl != null)
            {
                // The feedback text is wiped after DoValideer, so no message shows, yet
                // ValidatieFlag keeps what DoValideer set.
                _feedbackCtrl.Text = string.Empty;
            }
        }

        //------------------------------------------------------------------------------------
        public virtual void EnableControls(bool hasProject)
        {
            Lib.Controls.SetEnabled(_inputCtrl, hasProject);
        }

        //------------------------------------------------------------------------------------
        protected void WriteFeedback(string tekst, bool isError)
        {
            // An error is shown in red and clears ValidatieFlag; any other message is green and
            // sets it.
            _feedbackCtrl.Text = tekst;
            SolidColorBrush scb = isError ? Brushes.Red : Brushes.Green;
            _feedbackCtrl.Foreground = scb;

            ValidatieFlag = !isError;
        }

        //------------------------------------------------------------------------------------
        protected Button DoTekenButton(Panel parent, string tekst, System.Windows.RoutedEventHandler handler, int kol, string toolTipTekst)
        {
            Button btn = new Button();
            btn.Width = cStapKnopBreedte;
            btn.Height = cStapKnopHoogte;
            btn.HorizontalAlignment = System.Windows.HorizontalAlignment.Center;
            btn.VerticalAlignment = System.Windows.VerticalAlignment.Top;
            btn.Margin = new System.Windows.Thickness(0, 6, 0, 0);
            // The button lands in column kol of the parent, which therefore has to be a Grid with
            // that column for the placement to apply.
            Grid.SetColumn(btn, kol);

            if (!string.IsNullOrEmpty(toolTipTekst))
            {
                btn.ToolTip = new TextBox() { Text = toolTipTekst, Background = Brushes.Bisque };
            }

            TextBlock tb = new TextBlock() { Text = tekst };
            btn.Content = tb;
            btn.Click += handler;
            parent.Children.Add(btn);

            return btn;
        }

        //------------------------------------------------------------------------------------
        protected Button DoVerwijderKnop(Button knop, System.Windows.RoutedEventHandler handler)
        {
            if (knop != null)
            {
                knop.Click -= handler;
                Lib.Controls.Remove(knop);
            }

            // Always null, so a caller can write the result back into its button field and clear
            // it in one step.
            return null;
        }

        //------------------------------------------------------------------------------------
        protected TextBlock DoTekenLabel(Grid g, string tekst, int kol)
        {
            TextBlock label = new TextBlock();
            label.Text = tekst;
            label.VerticalAlignment = VerticalAlignment.Top;
            label.Margin = new Thickness(0, 6, 0, 0);
            label.Background = Brushes.Transparent;
            // Steps are shown counted from one: Index 0 produces a tooltip starting with "Stap 1".
            var index = this.Index + 1;

            // A negative kol leaves the label in the grid's first column.
            if (kol > -1)
            {
                Grid.SetColumn(label, kol);
            }

            var toolTipText = ToolTipStap;
            toolTipText = "Stap " + index.ToString() + System.Environment.NewLine + toolTipText;

            if (!string.IsNullOrEmpty(toolTipText))
            {
                label.ToolTip = new TextBox() { Text = toolTipText, Background = Brushes.Bisque };
            }
            label.TextWrapping = TextWrapping.NoWrap;
            g.Children.Add(label);

            return label;
        }

        //------------------------------------------------------------------------------------
        protected TextBox DoTekenInputControl(Grid g, int kol)
        {
            _inputCtrl = new TextBox();
            _inputCtrl.Text = "";
            // A row grid 30 high gives a 20 high input box.
            _inputCtrl.Height = g.Height - 10;
            _inputCtrl.VerticalAlignment = VerticalAlignment.Top;
            _inputCtrl.Margin = new Thickness(0, 6, 0, 0);

            if (kol > -1)
            {
                Grid.SetColumn(_inputCtrl, kol);
            }

            // This last call puts the box in column 2 whatever kol is.
            Grid.SetColumn(_inputCtrl, 2);
            _inputCtrl.TextChanged += _inputCtrl_TextChanged;
            g.Children.Add(_inputCtrl);

            return _inputCtrl;
        }

        //------------------------------------------------------------------------------------
        private TextBlock CreateRegelFeedback(StackPanel stap, string tekst)
        {
            // A 20 high row with a 30 wide first column and a star column that takes the rest, so
            // the feedback text starts 30 in from the left.
            var grid = CreateRegelGrid(stap, 20, new int[] { cStapRegelHoogte, -1 });
            grid.Background = Brushes.Transparent;
            grid.VerticalAlignment = VerticalAlignment.Top;
            //--------- tekst
            var tb = DoTekenLabel(grid, tekst, 1);
            tb.Background = Brushes.Transparent;
            // DoTekenLabel sets a top margin of 6; resetting it keeps the text inside the 20 high
            // row.
            tb.Margin = new Thickness(0);
            tb.FontStyle = FontStyles.Italic;

            return tb;
        }

        //------------------------------------------------------------------------------------
        protected Grid CreateRegelGrid(StackPanel parent, double hoogte, IEnumerable<int> breedtes)
        {
            Grid result = new Grid();

            foreach (var breedte in breedtes)
            {
                // A negative width is used as a marker for a star column taking the remaining
                // space; any other value is a fixed width.
                if (breedte < 0)
                {
                    result.ColumnDefinitions.Add(new ColumnDefinition() { Width = new GridLength(1, GridUnitType.Star) });
                }
                else
                {
                    result.ColumnDefinitions.Add(new ColumnDefinition() { Width = new GridLength(breedte) });
                }
            }
            result.Background = Brushes.Transparent;
            result.Height = hoogte;
            parent.Children.Add(result);

            return result;
        }

        //------------------------------------------------------------------------------------
        protected void SetButtonLabel(Button btn, string tekst)
        {
            if (btn != null)
            {
                // Only a button whose content is a TextBlock, as DoTekenButton creates, gets its
                // text changed; other buttons are left as they are.
                TextBlock tb = btn.Content as TextBlock;
                if (tb != null)
                {
                    tb.Text = tekst;
                }
            }
        }

        //------------------------------------------------------------------------------------
        private void _inputCtrl_TextChanged(object sender, System.Windows.Controls.TextChangedEventArgs e)
        {
            // Fires on every edit; after Vernietig the validator is null and the event is ignored.
            if (Validator != null)
            {
                Validator.StartValidatie();
            }
        }

        //------------------------------------------------------------------------------------
        protected Window GetMainWindow(ScenaWizValidator validator)
        {
            Window result = null;

            // Null when either the validator or its Main is missing.
            if (validator != null && validator.Main != null)
            {
                result = validator.Main.Wndw;
            }

            return result;
        }
    }
}
