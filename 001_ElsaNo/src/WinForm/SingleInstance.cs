/*
 * Detects another running copy by searching for a top-level window with the given title, and can
 * bring that window to the front. IsSingleInstance must be read first, because it stores the
 * handle that RaiseOtherProcess later uses.
 */
using System;
using System.Runtime.InteropServices;

namespace ElsaNo.WinForm
{
	/// <summary>
	/// 프로그램이 실행 중 인지 검사
	/// </summary>
	public class SingleInstance
	{
		[DllImport("user32.dll")] private static extern IntPtr FindWindow(string lpClassName, string lpWindowName); 
		[DllImport("user32.dll")] private static extern bool SetForegroundWindow(IntPtr hWnd); 
		[DllImport("user32.dll")] private static extern bool ShowWindowAsync(IntPtr hWnd, int nCmdShow); 
		[DllImport("user32.dll")] private static extern bool IsIconic(IntPtr hWnd); 

		private const int SW_RESTORE = 9; 
		private string WinTitle; 

		public SingleInstance(string _WinTitle) 
		{ 
			hWnd = IntPtr.Zero; 
			WinTitle = _WinTitle; 
		} 

		private IntPtr hWnd; 
		public bool IsSingleInstance 
		{ 
			get 
			{ 
				hWnd = FindWindow(null, WinTitle); 
				return IntPtr.Zero == hWnd; 
			} 
		} 

		public void RaiseOtherProcess() 
		{ 
			// If IsSingleInstance has not been read, or it found no window, hWnd is zero and
			// nothing happens.
			if (IntPtr.Zero == hWnd) return; 
			if (IsIconic( hWnd )) 
				ShowWindowAsync( hWnd, SW_RESTORE );  // Restore it. 

			SetForegroundWindow(hWnd); // Show to user. 
		} 
	}
}
