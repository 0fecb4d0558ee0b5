using System;
using System.Windows.Forms;
using System.Runtime.InteropServices;

using Ade.UIFramework;
using ExceptionHandling;
using Ixbeza.IEC61131.ModuleConfiguration;
using Ade.Components;

namespace IEC61131Application
{
	static class Startup
	{
		[DllImport("user32.dll")]
		static extern bool SetForegroundWindow(IntPtr hWnd);

		[DllImport("user32.dll")]
		static extern bool ShowWindow(IntPtr hWnd, int nCmdShow);
		const int SW_SHOW = 5;

		static ModuleConfigurationUserControl mainControl_;
		public static bool okayToClose_ = false;
		static AdeComponentFramework componentFramework;

		static void editorFrame_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{
			if (okayToClose_)
			{
				return;
			}
			if (e is System.Windows.Forms.FormClosingEventArgs)
			{
				if (((System.Windows.Forms.FormClosingEventArgs)e).CloseReason != System.Windows.Forms.CloseReason.UserClosing)
				{
					okayToClose_ = mainControl_.Close();
				}
				else
				{
					// Ignore the event: don't really close
					e.Cancel = true;
				}
			}
		}

		static void componentFramework_Terminated(object sender, EventArgs e)
		{
			System.Windows.Forms.Application.Exit();
		}
	}
}
