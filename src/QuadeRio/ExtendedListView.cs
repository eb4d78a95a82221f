using System.Windows.Forms;

namespace QuadeRio
{
    /// <summary>
    /// The message list of the main window: a ListView drawn double-buffered so that rows added
    /// from the reading thread do not flicker.
    /// </summary>
    public class ExtendedListView : ListView
    {
        public ExtendedListView()
        {
            DoubleBuffered = true;
        }
    }
}
