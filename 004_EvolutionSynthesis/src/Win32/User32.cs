using System;
using System.Runtime.InteropServices;

namespace Evolution.Win32
{
	/// <summary>
	/// The Windows user interface calls (user32) that the program makes.
	/// </summary>
	public class User32
	{
		[DllImport("user32.dll")]
		public static extern IntPtr GetDesktopWindow();

		[DllImport("user32.dll")]
		public static extern IntPtr GetDC(IntPtr hWnd);

		[DllImport("user32.dll")]
		public static extern int ReleaseDC(IntPtr hWnd, IntPtr hDC);
	}
}
