using System;

namespace csUnit.DefEnvIntegration
{
	/// <summary>
	/// Thin wrapper around a Win32 handle to be passed around as a C# IWin32Window interface
	/// </summary>
	internal class WinWrapper : System.Windows.Forms.IWin32Window
	{
		private IntPtr _hwnd;

		public WinWrapper(IntPtr HandleToWrap)
		{
			_hwnd = HandleToWrap;
		}

		public IntPtr Handle
		{
			get
			{
				return _hwnd;
			}
		}
	}
}
