/*
 * Passes Multiprog's before-close notification on to subscribers of ProjectClosed and ignores the
 * other three project notifications.
 */
using ADELib;


namespace Ixbeza.IEC61131.Automation
{
    internal class MultiprogProjectObserver : IAdeProjectObserver
    {
        #region Event Types, declaration

        public event ProjectClosedEventHandler ProjectClosed;

        #endregion Event Types, declaration

        #region Constructors

        public MultiprogProjectObserver()
        {

        }

        #endregion Constructors

        #region Public Methods

        public void AfterProjectClose(string Name)
        {
        }

        public void AfterProjectOpen(string Name)
        {
        }

        public void BeforeProjectClose(string Name, ref bool Cancel)
        {
            // Closing is cancelled when the handler returns false, and with no subscriber Cancel
            // is left unchanged. With several subscribers, only the last one's return value
            // counts.
            if (ProjectClosed != null)
                Cancel = !ProjectClosed();
        }

        public void BeforeProjectOpen(string Name, ref bool Cancel)
        {
        }

        #endregion Public Methods
    }
}
