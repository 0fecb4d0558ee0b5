/*
 * Hosts the module configuration control as the only window of the process. Main wires the
 * exception handler to the component framework, whose Terminated event ends the message loop. It
 * then runs an EditorFrame holding the control, unless the control reports it is not attached, in
 * which case the control is closed and no window opens. Closing requests from the user are
 * cancelled, so the window closes only for other reasons or when the framework terminates.
 */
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
		/// <summary>
		/// Once true, every later Closing event passes without checks; it is set from the result of
		/// the control's Close.
		/// </summary>
		public static bool okayToClose_ = false;
		static AdeComponentFramework componentFramework;

		/// <summary>
		/// Starts the configuration tool: exception handling, the component framework, the main control
		/// in its editor frame, the message loop.
		/// </summary>
		[STAThread]
		static void Main()
		{
			UnexpectedExceptionHandling exceptionHandling = new UnexpectedExceptionHandling();
			componentFramework = new AdeComponentFramework();
			exceptionHandling.AnnounceComponentFramework(componentFramework);
			componentFramework.Terminated += new EventHandler(componentFramework_Terminated);

			mainControl_ = new ModuleConfigurationUserControl();
			if (!mainControl_.IsAttached)
			{
				mainControl_.Close();
				return;
			}

			EditorFrame editorFrame = new EditorFrame();
			editorFrame.Text = "Hardware Configuration - " + mainControl_.Text;
			editorFrame.Size = new System.Drawing.Size(640, 480);
			mainControl_.Dock = DockStyle.Fill;
			editorFrame.Controls.Add(mainControl_);
			editorFrame.Closing += new System.ComponentModel.CancelEventHandler(editorFrame_Closing);
			System.Windows.Forms.Application.Run(editorFrame);
		}

		static void editorFrame_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{
			if (okayToClose_)
			{
				return;
			}
			// Only FormClosingEventArgs carry a close reason; with any other argument type the
			// close goes ahead uncancelled.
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
			// Exiting the message loop here lets the framework's shutdown end Application.Run in
			// Main.
			System.Windows.Forms.Application.Exit();
		}
	}
}
