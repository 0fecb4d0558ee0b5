using System;
using System.Windows.Forms;

namespace GalroDex
{
    /// <summary>
    /// Base of the wrappers around the MULTIPROG automation objects of one resource:
    /// holds the Application interface and reports failures.
    /// </summary>
    public class MultiprogObjectBase
    {
        #region Class Variables
        /// <summary>
        /// Interface pointer for the Application Interface.
        /// </summary>
        protected ADELib.Application application_;
        #endregion

        #region Constructor
        /// <summary>
        /// Initializes a new instance of the MultiprogObjectBase class.
        /// </summary>
        /// <param name="application">ADE Application Instance</param>
        public MultiprogObjectBase(ADELib.Application application)
        {
            application_ = application;
        }
        #endregion

        #region Class Methods
        /// <summary>
        /// Shows the failure and releases the references the wrapper holds.
        /// </summary>
        /// <param name="e">The failure.</param>
        protected virtual void HandleException(Exception e)
        {
            MessageBox.Show(e.Message, ProjectManagerText.ConfigurationError, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            IMultiprogManager manager = this as IMultiprogManager;
            if (manager != null)
            {
                manager.ReleaseReference();
            }
        }
        #endregion
    }
}
