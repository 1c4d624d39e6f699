/*
 * Ties one item button to its key: the constructor hooks the button's Click, and a click forwards
 * the key to the owning selector's MaakSelectie. Vernietig unhooks and removes the button and
 * drops the parent, after which no selection can come from this item.
 */
using Obraro;
using System.Windows;
using System.Windows.Controls;

namespace Obraro
{
    #region Subklasse scenawizselector item
    public class ScenaWizSelectorItem : IWisbaar
    {
        private Button _btn;
        private ScenaWizSelectorBasis _parent;

        //------------------------------------------------------------------------------------
        public string Key { get; private set; }

        //------------------------------------------------------------------------------------
        public ScenaWizSelectorItem(ScenaWizSelectorBasis parent, string key, Button knop)
        {
            _parent = parent;
            _btn = knop;
            // The handler stays attached until Vernietig, so each item must be destroyed to
            // release the button's link back to this object.
            _btn.Click += Knop_Click;
            Key = key;
        }

        //------------------------------------------------------------------------------------
        public void Vernietig()
        {
            if (_btn != null)
            {
                _btn.Click -= Knop_Click;
                Lib.Controls.Remove(_btn);
                _btn = null;
            }
            _parent = null;
        }

        //------------------------------------------------------------------------------------
        private void Knop_Click(object sender, RoutedEventArgs e)
        {
            // Guards against a click after Vernietig, which sets _parent to null.
            if (_parent != null)
            {
                _parent.MaakSelectie(Key);
            }
        }
    }
    #endregion Subklasse scenawizselector item
}
