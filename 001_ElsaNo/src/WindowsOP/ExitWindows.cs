/*
 * Ends the Windows session through the Win32 API. Each public method picks a set of exit flags and
 * hands it to DoExitWin. DoExitWin first enables the shutdown privilege on the current process's
 * access token and then calls ExitWindowsEx. Nothing is kept between calls. Every call includes
 * the force flag, so open applications are closed without prompting.
 */
using System;
using System.Runtime.InteropServices;

namespace ElsaNo.WindowsOP
{
	/// <summary>
	/// å®ç°è®¡ç®æºå³æºï¼æ³¨é![ãé¢æ®µæ¯!]
	/// æä½æ¥èªãç¨æ·ææå:MSç¥è¯åº(ç¼å·ä¸º:Q176722)ã
	/// ExitWindowsç±»,ç¨äºæ§è¡å³æºãéå¯åèæ³¨éæä½ã
	/// </summary>
	public class ExitWindows
	{
		#region å
		/// <summary>
		/// Pack=1 with the fields in this order matches the native token-privileges block for
		/// exactly one privilege: a 4-byte count, the 8-byte privilege identifier, then its 4-byte
		/// attribute flags.
		/// </summary>
		[StructLayout(LayoutKind.Sequential,Pack=1)] 
		internal struct TokPriv1Luid
		{ 
			public int Count; 
			public long Luid; 
			public int Attr; 
		} 
      
		internal const int SE_PRIVILEGE_ENABLED = 0x00000002; 
		internal const int TOKEN_QUERY = 0x00000008; 
		internal const int TOKEN_ADJUST_PRIVILEGES = 0x00000020; 
		internal const string SE_SHUTDOWN_NAME = "SeShutdownPrivilege"; 
		internal const int EWX_LOGOFF = 0x00000000; 
		internal const int EWX_SHUTDOWN = 0x00000001; 
		internal const int EWX_REBOOT = 0x00000002; 
		internal const int EWX_FORCE = 0x00000004; 
		internal const int EWX_POWEROFF = 0x00000008; 
		internal const int EWX_FORCEIFHUNG = 0x00000010; 
 
		[DllImport("kernel32.dll", ExactSpelling=true)] 
		internal static extern IntPtr GetCurrentProcess();
		[DllImport("advapi32.dll", SetLastError=true, ExactSpelling=true)] 
		internal static extern bool OpenProcessToken(IntPtr h,int acc, ref IntPtr phtok); 
		[DllImport("advapi32.dll", SetLastError=true)] 
		internal static extern bool LookupPrivilegeValue(string host, string name, ref long pluid);
		[DllImport("advapi32.dll", SetLastError=true, ExactSpelling=true)]
		internal static extern bool AdjustTokenPrivileges(IntPtr htok,bool disall, ref TokPriv1Luid newst, int len, IntPtr prev, IntPtr relen);
		[DllImport("user32.dll", SetLastError=true, ExactSpelling=true)]
		internal static extern bool ExitWindowsEx(int flg,int rea);
		#endregion

		#region æä½æ¹æ³
		private void DoExitWin(int flg)
		{
			bool ok; 
			TokPriv1Luid tp; 
			IntPtr hproc = GetCurrentProcess(); 
			IntPtr htok = IntPtr.Zero; 
			ok = OpenProcessToken(hproc
				, TOKEN_ADJUST_PRIVILEGES | TOKEN_QUERY
				, ref htok); 
			tp.Count = 1; 
			tp.Luid = 0; 
			tp.Attr = SE_PRIVILEGE_ENABLED; 
			// Fills tp.Luid in place with the local system's identifier for the shutdown
			// privilege. This must happen before AdjustTokenPrivileges, which enables whatever
			// identifier tp holds.
			ok = LookupPrivilegeValue(null, SE_SHUTDOWN_NAME, ref tp.Luid); 
			ok = AdjustTokenPrivileges(htok, false, ref tp, 0, IntPtr.Zero, IntPtr.Zero); 
			ok = ExitWindowsEx(flg, 0); 
		}

		#region é¨åæä½æ¹æ³
		/// <summary>
		/// éå¯è®¡ç®æº
		/// </summary>
		public void Reboot()
		{
			// EWX_FORCE | EWX_REBOOT gives 0x04 | 0x02 = 0x06.
			DoExitWin(EWX_FORCE | EWX_REBOOT); 
		}
		/// <summary>
		/// éæºè®¡ç®æº
		/// </summary>
		public void Shutdown()
		{
			// Uses the power-off flag rather than EWX_SHUTDOWN, so the machine is switched off
			// instead of only halted.
			DoExitWin(EWX_FORCE | EWX_POWEROFF); 
		}
		/// <summary>
		/// æ³¨éè®¡ç®æº
		/// </summary>
		public void Logout()
		{
			DoExitWin(EWX_FORCE | EWX_LOGOFF); 
		}

		#endregion
		#endregion
		
	}
}
