/*
 * A Grid that acts as a close knop showing an "X". The constructor hooks mouse events on itself.
 * Moving the mouse over it turns it red, and pressing any mouse button on it calls the handler
 * passed in. Vernietig unhooks both events and drops the handler.
 */
using Obraro;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace Obraro
{
    public class ScenaWizSluitKnop : Grid, IWisbaar
    {
        Action _clickHandler;

        //------------------------------------------------------------------------------------
        public ScenaWizSluitKnop(Action clickHandler, double breedte, double hoogte)
        {
            this.Width = breedte;
            this.Height = hoogte;
            _clickHandler = clickHandler;

            this.IsHitTestVisible = true;
            // A transparent rather than null background makes the whole area, not only the "X",
            // respond to the mouse.
            this.Background = Brushes.Transparent;

            this.IsMouseDirectlyOverChanged+= ScenaWizSluitKnop_IsMouseDirectlyOverChanged;
            this.MouseDown += ScenaWizSluitKnop_MouseDown;

            var tb = new TextBlock();
            tb.HorizontalAlignment = HorizontalAlignment.Center;
            tb.VerticalAlignment = VerticalAlignment.Center;
            // For the 30 high knop used by the selector this is 18.
            tb.Height = 0.6 * hoogte;
            tb.Text = "X";

            this.Children.Add(tb);
        }

        //------------------------------------------------------------------------------------
        public void Vernietig()
        {
            // With a handler already cleared, a second call skips the unhooking.
            if (_clickHandler != null)
            {
                this.IsMouseDirectlyOverChanged -= ScenaWizSluitKnop_IsMouseDirectlyOverChanged;
                this.MouseDown -= ScenaWizSluitKnop_MouseDown;
            }
            _clickHandler = null;
        }

        //------------------------------------------------------------------------------------
        private void ScenaWizSluitKnop_IsMouseDirectlyOverChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            ScenaWizSluitKnop result = sender as ScenaWizSluitKnop;

            if ((result != null) && (e.NewValue is bool))
            {
                // Reads IsMouseOver, not the event's new value: moving from the background onto
                // the "X" text makes the grid stop being directly under the mouse, yet it stays
                // red because the mouse is still over it.
                result.Background = result.IsMouseOver ? Brushes.Red : Brushes.Transparent;
            }
        }

        //------------------------------------------------------------------------------------
        private void ScenaWizSluitKnop_MouseDown(object sender, MouseButtonEventArgs e)
        {
            ScenaWizSluitKnop result = sender as ScenaWizSluitKnop;

            if (result != null)
            {
                // Any mouse button triggers the handler; the button pressed is not checked.
                if (result._clickHandler != null)
                {
                    result._clickHandler();
                }
            }
        }
    }
}
