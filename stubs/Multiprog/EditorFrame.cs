// Stand-in for MULTIPROG's ADE UI framework (Ade.UIFramework), not MULTIPROG itself.
// The frame window that hosts a component's editor (006 Startup: editorFrame_Closing). Its Closing
// event always carries a FormClosingEventArgs, whose CloseReason tells a user's close (UserClosing:
// the close box, or Close()) from a close that the program asks for (Application.Exit:
// ApplicationExitCall). After a user's close the frame exits the component framework (whose Terminated
// handler ends the program), so that the component is closed by the framework. Mono's Form raises its
// own Closing with plain CancelEventArgs, hence the event here.
using System.ComponentModel;
using System.Windows.Forms;
using Ade.Components;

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
        /// Raises <see cref="Closing"/> before the form's FormClosing; a user's close then exits the component framework.
        /// </summary>
        /// <param name="e">The form's closing data.</param>
        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            FormClosingEventArgs args = new FormClosingEventArgs(e.CloseReason, e.Cancel);
            CancelEventHandler handler = Closing;
            if (handler != null)
            {
                handler(this, args);
            }

            e.Cancel = args.Cancel;
            base.OnFormClosing(e);
            if (e.CloseReason == CloseReason.UserClosing && AdeComponentFramework.Current != null)
            {
                AdeComponentFramework.Current.Exit();
            }
        }
    }
}
