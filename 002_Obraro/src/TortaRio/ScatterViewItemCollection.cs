using System;
using System.Collections.Generic;
using System.Linq;
using System.Collections.ObjectModel;
using System.Windows;

namespace TortaRio
{
	/// <summary>
	/// Keeps the parent ScatterView's Children in step with this list on insert, remove and clear.
	/// </summary>
	public class ScatterViewItemCollection : ObservableCollection<ScatterViewItem>
    {
		private ScatterView _parent = null;
        public ScatterViewItemCollection(ScatterView sv)
        {
            _parent = sv;
        }

		#region Public methods
		#endregion
		#region Protected methods
		protected override void ClearItems()
        {
            int ic = _parent.Children.Count;
            // Walks backwards so each removal does not shift the entries still to visit. Children
            // that are not ScatterViewItems stay.
            while (ic > 0)
            {
                ic = ic - 1;
                ScatterViewItem uitgang = _parent.Children[ic] as ScatterViewItem;
                if (uitgang != null)
                {
					_parent.Children.Remove(uitgang);
                }
            }
            base.ClearItems();
        }
        protected override void InsertItem(int index, ScatterViewItem item)
        {
            base.InsertItem(index, item);
            if (!_parent.Children.Contains(item))
                _parent.Children.Remove(item);
            if (!_parent.Children.Contains(item))
                _parent.Children.Insert(index, item);
            // Each new item gets a ZIndex equal to the parent's item count, which places it above
            // the items added before it.
            item.ZIndex = _parent.Items.Count();
        }
        protected override void RemoveItem(int index)
        {
            // The item is read before base.RemoveItem, because after that the index no longer
            // points to it.
            ScatterViewItem item = this.Items[index];

            base.RemoveItem(index);
            if (_parent.Items.Contains(item))
                _parent.Items.Remove(item);
            if (_parent.Children.Contains(item))
                _parent.Children.Remove(item);
        }
        #endregion
        #region Private methods
        #endregion
    }
}
