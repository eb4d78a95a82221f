using System.Drawing;

namespace QuadeRio
{
    /// <summary>
    /// The menu and label images the main window sets in code.
    /// </summary>
    internal static class ImageResources
    {
        internal static Image Save
        {
            get { return SystemIcons.Information.ToBitmap(); }
        }

        internal static Image exit
        {
            get { return SystemIcons.Error.ToBitmap(); }
        }

        internal static Image down
        {
            get { return SystemIcons.Question.ToBitmap(); }
        }
    }
}
