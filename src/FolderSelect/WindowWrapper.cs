/*
 * Exposes a raw native window handle, fixed at construction, through the IWin32Window interface
 * that Windows Forms accepts for owner windows.
 */
using System;
using System.Windows.Forms;

namespace FolderSelect
{
	public class WindowWrapper : IWin32Window
	{
		private readonly IntPtr _handle;
		public WindowWrapper(IntPtr handle)
		{
			_handle = handle;
		}

		#region IWin32Window Members

		public IntPtr Handle
		{
			get { return _handle; }
		}

		#endregion
	}
}
