// Stand-in for Shell32 (the Windows shell through COM, not served): Open hands its argument, a
// folder, file or web address, to the system's opener, xdg-open.
using System.Diagnostics;

namespace Shell32
{
	public class ShellClass
	{
		public void Open(object dir)
		{
			Process.Start(new ProcessStartInfo("xdg-open", "\"" + dir + "\"") { UseShellExecute = false });
		}
	}
}
