// Stand-in for MULTIPROG's ADE component framework (Ade.Components), not MULTIPROG itself.
// The framework that hosts a component (here: the configuration tool). Its listeners for unexpected
// exceptions (001 UnexpectedExceptionHandling.AnnounceComponentFramework) subscribe to an event that
// nothing in the stand-in raises; it tells when it has terminated (006 Startup.componentFramework_Terminated),
// which its editor frame (EditorFrame) asks for when the user closes the frame.
using System;

namespace Ade.Components
{
    /// <summary>
    /// The ADE component framework.
    /// </summary>
    public class AdeComponentFramework
    {
        /// <summary>
        /// Creates the framework of this process.
        /// </summary>
        public AdeComponentFramework()
        {
            Current = this;
        }

        #region Nested Types

        /// <summary>
        /// Handles <see cref="UnexpectedException"/>.
        /// </summary>
        /// <param name="sender">The framework.</param>
        /// <param name="e">The exception and its message.</param>
        public delegate void UnexpectedExceptionEventHandler(object sender, UnexpectedExceptionEventArgs e);

        /// <summary>
        /// Data of <see cref="UnexpectedException"/>.
        /// </summary>
        public class UnexpectedExceptionEventArgs : EventArgs
        {
            /// <summary>
            /// Creates the data.
            /// </summary>
            /// <param name="exception">The exception.</param>
            /// <param name="message">An explanatory message, or null.</param>
            public UnexpectedExceptionEventArgs(Exception exception, string message)
            {
                exception_ = exception;
                message_ = message;
            }

            /// <summary>
            /// The exception.
            /// </summary>
            public Exception Exception
            {
                get
                {
                    return exception_;
                }
            }

            /// <summary>
            /// An explanatory message, or null.
            /// </summary>
            public string Message
            {
                get
                {
                    return message_;
                }
            }

            private Exception exception_;
            private string message_;
        }

        #endregion

        #region Events

        /// <summary>
        /// A component of the framework met an exception that it could not handle.
        /// </summary>
        public event UnexpectedExceptionEventHandler UnexpectedException;

        /// <summary>
        /// The framework has terminated (<see cref="Exit"/>).
        /// </summary>
        public event EventHandler Terminated;

        #endregion

        #region Public Methods

        /// <summary>
        /// Exits the framework: raises <see cref="Terminated"/> (once).
        /// </summary>
        public void Exit()
        {
            if (terminated_)
            {
                return;
            }

            terminated_ = true;
            EventHandler handler = Terminated;
            if (handler != null)
            {
                handler(this, EventArgs.Empty);
            }
        }

        #endregion

        #region Private Members

        private bool terminated_;

        /// <summary>
        /// The framework of this process, which its editor frames exit.
        /// </summary>
        internal static AdeComponentFramework Current;

        #endregion
    }
}
