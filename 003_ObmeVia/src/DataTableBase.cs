/*
 * Abstract node of a description tree: each node holds an ordered list of child nodes and renders
 * itself and all descendants as indented text, one line per node, with subclasses supplying only
 * their own line.
 */
using System;
using System.Collections.Generic;

namespace ObmeVia
{
    public abstract class DataTableBase
    {
        protected abstract string GetDescLine(int index);

        public enumDirType ItemType { get; private set; }

        protected List<DataTableBase> _items = new List<DataTableBase>();

        public DataTableBase(enumDirType itemType)
        {
            this.ItemType = itemType;
        }

        public IEnumerable<DataTableBase> Items { get { return _items; } }

        public string GetDesc(string prefix="")
        {
            return GetItemDesc(prefix, "    ", 0);
        }

        /// <summary>
        /// Recurses depth-first: each child level gets lineIndent plus one more indent, and i
        /// numbers the children from 0 within their parent.
        /// </summary>
        protected string GetItemDesc(string lineIndent, string indent, int index)
        {
            string txt = lineIndent + GetDescLine(index) + System.Environment.NewLine;

            int i = -1;
            foreach (DataTableBase item in _items)
            {
                i++;
                string subLineIndent= lineIndent+indent;
                txt += item.GetItemDesc(subLineIndent,indent,i);
            }
            return txt;
        }
    }
}
