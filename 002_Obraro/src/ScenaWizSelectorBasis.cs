/*
 * Shows a selection panel on top of the window's root Grid: a canvas with a title bar, a list of
 * item buttons, a border and a close knop. StartSelectie stores the callback, clears SelectedKey,
 * draws the panel and then calls the subclass's AddItems, which adds each choice through AddItem.
 * A click on an item button reaches MaakSelectie through its ScenaWizSelectorItem. A click on the
 * close knop reaches CancelClicked. Both set SelectedKey and IsCancelled before they run the
 * callback, so the callback reads the outcome from those two properties. SluitSelectie removes the
 * drawn controls again.
 */
using Obraro;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace Obraro
{
    public abstract class ScenaWizSelectorBasis : IWisbaar
    {
        private Window _window;
        /// <summary>
        /// Non-null only between a successful TekenBasis and SluitSelectie; LijstBreedte and
        /// SluitSelectie test it to know whether a panel is on screen.
        /// </summary>
        private Canvas _currentCanvas;
        private ListView _lstLijst;
        private ScenaWizSluitKnop _bntCancel;
        /// <summary>
        /// Runs after a pick and after a cancel alike; it carries no arguments, so the receiver
        /// must inspect SelectedKey and IsCancelled.
        /// </summary>
        private Action _callBack;

        private const double cTitelHoogte = 30;
        private const double cKnopHoogte = 30;
        private const double cKnopBreedte = 60;
        private const double cMarge = 10;

        //====================================================================================
        public List<ScenaWizSelectorItem> Items;

        public abstract string Title { get; }

        //====================================================================================
        public abstract void AddItems();

        //------------------------------------------------------------------------------------
        public string SelectedKey { get; private set; }

        //------------------------------------------------------------------------------------
        public bool IsCancelled { get; private set; }

        //====================================================================================
        public ScenaWizSelectorBasis(Window w)
        {
            _window = w;
            Items = new List<ScenaWizSelectorItem>();
        }

        //------------------------------------------------------------------------------------
        public virtual void Vernietig()
        {
            _window = null;
            _callBack = null;
        }

        //------------------------------------------------------------------------------------
        public double LijstBreedte { get { return _currentCanvas == null ? 100 : _currentCanvas.Width; } }

        //------------------------------------------------------------------------------------
        public void StartSelectie(Action callBack)
        {
            _callBack = callBack;

            // Clears the key before drawing so a key left from an earlier selection is not read as
            // the new choice.
            SelectedKey = string.Empty;
            // TekenBasis must run before AddItems: AddItem needs _lstLijst to exist, and the
            // subclasses size their buttons from LijstBreedte, which needs the canvas.
            TekenBasis();
            AddItems();
        }

        //------------------------------------------------------------------------------------
        public void SluitSelectie()
        {
            // Without a drawn canvas there is nothing to remove, so calling this twice or before
            // StartSelectie does nothing.
            if (_currentCanvas != null)
            {
                // Removes the close knop, then the items, then the list, and the canvas that holds
                // them last; the result of the final Remove is stored back into the field that the
                // guard above tests.
                Lib.Controls.Remove(_bntCancel);
                Wisser.RuimopLijst(Items);
                Lib.Controls.Remove(_lstLijst);

                _currentCanvas = Lib.Controls.Remove<Canvas>(_currentCanvas);
            }
        }

        //------------------------------------------------------------------------------------
        public void MaakSelectie(string key)
        {
            IsCancelled = false;
            SelectedKey = key;

            if (_callBack != null)
            {
                _callBack();
            }
        }


        //------------------------------------------------------------------------------------
        protected void AddItem(string key, Button knop)
        {
            // When the window content is not a Grid, TekenBasis draws nothing and _lstLijst stays
            // null, so every AddItem is skipped and Items stays empty.
            if (_lstLijst != null)
            {
                ScenaWizSelectorItem si = new ScenaWizSelectorItem(this, key, knop);
                Items.Add(si);

                // we moeten een listviewitem maken voor elke knop
                ListViewItem lvi = new ListViewItem();
                // Each button gets its own ListViewItem, centred within the list width.
                lvi.Content = knop;
                lvi.HorizontalAlignment = HorizontalAlignment.Center;
                _lstLijst.Items.Add(lvi);
            }
        }

        //------------------------------------------------------------------------------------
        private void TekenBasis()
        {
            // Only a window whose Content is a Grid gets a panel; any other content leaves all
            // fields unset.
            var grid = _window.Content as Grid;

            if (grid != null)
            {
                var breedte = grid.ActualWidth;
                var hoogte = grid.ActualHeight;
                const double cVerkleiningFactor = 0.9;

                // The size is scaled by 0.9 here and again inside TekenBasisCanvas, giving 0.81 of
                // the grid: a 1000 x 800 grid yields an 810 x 648 canvas.
                _currentCanvas = TekenBasisCanvas(grid, cVerkleiningFactor * breedte, cVerkleiningFactor * hoogte);

                TekenTitel(_currentCanvas);
                _lstLijst = TekenListView(_currentCanvas);
                TekenRand(_currentCanvas);
                // The close knop is added last so it lies above the list and the border in the
                // canvas's drawing order.
                _bntCancel = TekenCancelKnop(_currentCanvas);
            }
        }

        //------------------------------------------------------------------------------------
        private void CancelClicked()
        {
            IsCancelled = true;
            SelectedKey = string.Empty;

            if (_callBack != null)
            {
                _callBack();
            }
        }

        //------------------------------------------------------------------------------------
        private Canvas TekenBasisCanvas(Grid g, double w, double h)
        {
            Canvas cnv = new Canvas();
            // Second 0.9 factor on top of the one applied by the caller.
            cnv.Width = 0.9 * w;
            cnv.Height = 0.9 * h;
            cnv.Background = Brushes.AliceBlue;

            g.Children.Add(cnv);
            return cnv;
        }

        //------------------------------------------------------------------------------------
        private ScenaWizSluitKnop TekenCancelKnop(Canvas cnv)
        {
            // Centre at (width - 19.5, 15) puts the 39 x 30 knop flush in the top-right corner;
            // for an 810 wide canvas its centre is (790.5, 15).
            ScenaWizSluitKnop result = new ScenaWizSluitKnop(CancelClicked, 39, 30);
            cnv.Children.Add(result);

            Lib.Controls.SetCenter(result, new Point(cnv.Width - 0.5 * result.Width, +0.5 * result.Height));

            return result;
        }

        //------------------------------------------------------------------------------------
        private void TekenTitel(Canvas result)
        {
            var titelGrid = new Grid() { Width = result.Width, Height = cTitelHoogte };
            titelGrid.Background = Brushes.LightSkyBlue;
            // Centring at half its own size places the title bar at the canvas's top-left corner,
            // spanning the full width.
            Lib.Controls.SetCenter(titelGrid, new Point(+0.5 * titelGrid.Width, +0.5 * titelGrid.Height));


            var tb = new TextBlock();
            // With the 30 high title bar the font size becomes 18.
            tb.FontSize = (int)(0.6 * titelGrid.Height);
            tb.HorizontalAlignment = HorizontalAlignment.Center;
            tb.VerticalAlignment = VerticalAlignment.Center;

            tb.Text = Title;

            titelGrid.Children.Add(tb);
            result.Children.Add(titelGrid);
        }

        //------------------------------------------------------------------------------------
        private ListView TekenListView(Canvas cnv)
        {
            //---- get the ListView.
            ListView result = new ListView();

            // vul breedte en hoogte van lijst.
            result.Width = cnv.Width;
            // The height leaves room for the title and one knop height: a 648 high canvas gives
            // 588. Its centre at y = 50 + 294 puts its top at 50, twenty below the title bar.
            result.Height = (cnv.Height - cTitelHoogte - cKnopHoogte);
            result.BorderThickness = new Thickness(0);

            // zet de top hoek op de goede plaats.
            Lib.Controls.SetCenter(result, new Point(+0.5 * cnv.Width, 50 + 0.5 * result.Height));

            // Transparent so the canvas colour shows through behind the item buttons.
            result.Background = Brushes.Transparent;
            cnv.Children.Add(result);

            return result;
        }

        //------------------------------------------------------------------------------------
        private void TekenRand(Canvas cnv)
        {
            // A frame the size of the whole canvas, added after the list so it is drawn over the
            // list's edges.
            Border result = new Border();
            result.BorderBrush = Brushes.LightBlue;
            result.Width = cnv.Width;
            result.Height = cnv.Height;
            result.BorderThickness = new Thickness(3);

            cnv.Children.Add(result);
        }
    }
}
