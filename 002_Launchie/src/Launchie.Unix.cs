using System;
using System.Runtime.InteropServices;

namespace Launchie
{
	public sealed partial class Launchie
	{
		/* The address probed once to find out whether WebRequest works. */
		public static string ConnectivityUrl = "http://google.com";

		/* True on a Mac (Darwin kernel), where the native updater.app is used; false on Linux (Java updater.jar). */
		private bool isDarwin ()
		{
			IntPtr buff = Marshal.AllocHGlobal (8192);

			try
			{
				return uname (buff) == 0 && Marshal.PtrToStringAnsi (buff) == "Darwin";
			}
			catch
			{
				return false;
			}
			finally
			{
				Marshal.FreeHGlobal (buff);
			}
		}
	}
}
