// Stand-in for MULTIPROG's ADE UI framework (Ade.UIFramework), not MULTIPROG itself.
// The frame window that hosts a component's editor (006 Startup: editorFrame_Closing). Its Closing
// event always carries a FormClosingEventArgs, whose CloseReason tells a user's close
// (UserClosing: the close box, or Close()) from a close that the program asks for (CloseFrame with
// another reason, or Application.Exit: ApplicationExitCall). Mono's Form raises its own Closing
// with plain CancelEventArgs, hence the event here.
using System.ComponentModel;
using System.Windows.Forms;

namespace Ade.UIFramework
{
    /// <summary>
    /// The frame window of an editor.
    /// </summary>
    public class EditorFrame : Form
    {
        /// <summary>
        /// The frame is about to close; the arguments are a <see cref="FormClosingEventArgs"/>. Set Cancel to keep it open.
        /// </summary>
        public new event CancelEventHandler Closing;

        /// <summary>
        /// Closes the frame for a reason other than the user's (e.g. CloseReason.ApplicationExitCall).
        /// </summary>
        /// <param name="reason">Why the frame closes.</param>
        public void CloseFrame(CloseReason reason)
        {
            closeReason_ = reason;
            try
            {
                Close();
            }
            finally
            {
                closeReason_ = CloseReason.None;
            }
        }

        /// <summary>
        /// Raises <see cref="Closing"/> before the form's FormClosing.
        /// </summary>
        /// <param name="e">The form's closing data.</param>
        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            FormClosingEventArgs args = new FormClosingEventArgs(closeReason_ != CloseReason.None ? closeReason_ : e.CloseReason, e.Cancel);
            CancelEventHandler handler = Closing;
            if (handler != null)
            {
                handler(this, args);
            }

            e.Cancel = args.Cancel;
            base.OnFormClosing(e);
        }

        private CloseReason closeReason_ = CloseReason.None;
    }
}
