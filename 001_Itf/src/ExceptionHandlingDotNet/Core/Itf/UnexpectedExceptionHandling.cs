using Ade.Components;
using System;
using System.Diagnostics;
using System.Configuration;
using System.Windows.Forms;
using System.Threading;


namespace ExceptionHandling
{
    public class UnexpectedExceptionHandling
    {
        public UnexpectedExceptionHandling()
        {
            // For unhandled exceptions on any thread

            AppDomain.CurrentDomain.UnhandledException +=
                new UnhandledExceptionEventHandler(CurrentDomain_UnhandledException);

            // For unhandled exceptions on Windows Forms threads

            Application.ThreadException +=
                new ThreadExceptionEventHandler(Application_ThreadException);

            ConfigurationSettings.GetConfig("DoesNotExist");
        }


        /// <summary>
        ///   Last chance exception handling configuration for ADE.
        /// </summary>
        /// 
        /// <remarks>
        ///   If AnnounceComponentFramework is called, last chance exceptions from that component framework
        ///   are processed by this handling object.
        /// </remarks>
        /// 

        public void AnnounceComponentFramework(AdeComponentFramework componentFramework)
        {
            componentFramework.UnexpectedException +=
                new AdeComponentFramework.UnexpectedExceptionEventHandler(componentFramework_UnexpectedException);
        }


        /// <summary>
        ///   Handler for Domain.UnhandledException event.
        /// </summary>

        private void CurrentDomain_UnhandledException
        (object sender, UnhandledExceptionEventArgs e)
        {
            TraceException(e.ExceptionObject);
            ShowDialog(true, e.ExceptionObject, null);
        }


        /// <summary>
        ///   Handler for Application.ThreadException event.
        /// </summary>

        private void Application_ThreadException
        (object sender, ThreadExceptionEventArgs e)
        {
            TraceException(e.Exception);
            ShowDialog(false, e.Exception, null);
        }


        /// <summary>
        ///   Handler for the UnexpectedException event of ADE.
        /// </summary>

        private void componentFramework_UnexpectedException
        (object sender, AdeComponentFramework.UnexpectedExceptionEventArgs e)
        {
            TraceException(e.Exception);
            ShowDialog(false, e.Exception, e.Message);
        }


        /// <summary>
        ///   Show an unexpected exception to the user. If the application
        ///   does not terminate anyway, the user may choose to shut it down.
        /// </summary>
        /// 
        /// <param name="willTerminate">Will the application shut down? </param>
        /// <param name="exception">The exception that occured. </param>
        /// <param name="message">An explanatory message, or null if none available. </param>
 
        private void ShowDialog
        (bool willTerminate, object exception, string message)
        {
            if (message == null)
            {
                Exception exc = exception as Exception;
                if (exc != null)
                    message = exc.Message;
                else
                    message = ("Native exception occured.");
            }

            if (willTerminate)
            {
                MessageBox.Show
                    ("Unhandled Exception. " +
                        "The application will shut down." + "\n\n" +
                        message + "\n" +
                        "Details:" + "\n" +
                        exception.ToString(),
                    "Internal Error");
            }
            else
            {
                if
                (DialogResult.Yes == MessageBox.Show
                    ("Unhandled Exception. " +
                        "Shutdown?" + "\n\n" +
                        message + "\n" +
                        "Details:" + "\n" +
                        exception.ToString(),
                    "Internal Error",
                    MessageBoxButtons.YesNo,
                    MessageBoxIcon.Stop))
                {
                    Application.Exit();
                }
            }
        }


        /// <summary>
        ///   Trace an unexpected exception.
        /// </summary>

        private void TraceException(object exception)
        {
            Tracing.AdeException.TraceEvent(TraceEventType.Information, 0, "Unexpected Exception:");
            Tracing.AdeException.TraceEvent(TraceEventType.Information, 0, exception.ToString());
            Tracing.AdeException.TraceEvent(TraceEventType.Information, 0, "Loaded Assemblies:");
            foreach (ProcessModule assembly in Process.GetCurrentProcess().Modules)
            {
                Tracing.AdeException.TraceEvent(TraceEventType.Information, 0, assembly.FileName);
            }
        }


    }
}
