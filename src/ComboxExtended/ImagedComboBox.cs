using System.Drawing;
using System.Windows.Forms;

namespace ComboxExtended
{
    /// <summary>
    /// A drop-down list that draws each item's image before its text.
    /// </summary>
    public class ImagedComboBox : ComboBox
    {
        private readonly ComboCollection<ComboBoxItem> items = new ComboCollection<ComboBoxItem>();

        public ImagedComboBox()
        {
            DrawMode = DrawMode.OwnerDrawFixed;
            DropDownStyle = ComboBoxStyle.DropDownList;
            items.ItemsBase = base.Items;
            items.UpdateItems = (sender, e) => Invalidate();
        }

        public new ComboCollection<ComboBoxItem> Items
        {
            get { return items; }
        }

        protected override void OnDrawItem(DrawItemEventArgs e)
        {
            e.DrawBackground();
            if (e.Index >= 0)
            {
                ComboBoxItem item = items[e.Index];
                int size = e.Bounds.Height - 2;
                if (item.Image != null)
                    e.Graphics.DrawImage(item.Image, e.Bounds.Left + 1, e.Bounds.Top + 1, size, size);
                TextRenderer.DrawText(e.Graphics, item.Text, e.Font, new Point(e.Bounds.Left + size + 4, e.Bounds.Top), e.ForeColor);
            }
            e.DrawFocusRectangle();
            base.OnDrawItem(e);
        }
    }

    public class ComboBoxItem
    {
        public ComboBoxItem(string text, Image image)
        {
            Text = text;
            Image = image;
        }

        public string Text { get; set; }

        public Image Image { get; set; }

        public override string ToString()
        {
            return Text;
        }
    }
}
