using System;
using System.Collections;
using System.Windows.Forms;

namespace QuadeRio
{
    /// <summary>
    /// Orders ListView rows by one column, ascending or descending: as numbers where both cells
    /// hold whole numbers, as text otherwise.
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
            string first = CellText((ListViewItem)x), second = CellText((ListViewItem)y);
            long firstNumber, secondNumber;
            int result = long.TryParse(first, out firstNumber) && long.TryParse(second, out secondNumber)
                ? firstNumber.CompareTo(secondNumber)
                : string.Compare(first, second, StringComparison.CurrentCultureIgnoreCase);
            return Order == SortOrder.Descending ? -result : result;
        }

        private string CellText(ListViewItem item)
        {
            return Column < item.SubItems.Count ? item.SubItems[Column].Text : string.Empty;
        }
    }
}
