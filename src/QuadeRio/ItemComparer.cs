using System;
using System.Collections;
using System.Windows.Forms;

namespace QuadeRio
{
    /// <summary>
    /// Orders ListView rows by the text of one column, ascending or descending.
    /// </summary>
    public class ItemComparer : IComparer
    {
        public int Column;

        public SortOrder Order = SortOrder.Ascending;

        public ItemComparer(int column)
        {
            Column = column;
        }

        public int Compare(object x, object y)
        {
            int result = string.Compare(CellText((ListViewItem)x), CellText((ListViewItem)y), StringComparison.CurrentCultureIgnoreCase);
            return Order == SortOrder.Descending ? -result : result;
        }

        private string CellText(ListViewItem item)
        {
            return Column < item.SubItems.Count ? item.SubItems[Column].Text : string.Empty;
        }
    }
}
