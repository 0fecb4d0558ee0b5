using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Ixbeza.IEC61131.IdeUtil;

namespace GalroDex
{
    /// <summary>
    /// Base of the observers of project structure changes for one kind of object.
    /// </summary>
    public abstract class ProjectStructureObserver
    {
        /// <summary>
        /// The Application interface object passed by the Adviser system.
        /// </summary>
        protected ADELib.Application application_;

        /// <summary>
        /// The object types the observer is advised for.
        /// </summary>
        protected object[] objectType_;

        /// <summary>
        /// The valid types, as the task dialog names them.
        /// </summary>
        protected List<string> validTypeList_;

        /// <summary>
        /// True if the IDE runs as the Express edition.
        /// </summary>
        protected bool isExpress_;

        /// <summary>
        /// The cookie of the advise.
        /// </summary>
        protected int handle_;

        /// <summary>
        /// Initializes a new instance of the ProjectStructureObserver class.
        /// </summary>
        /// <param name="application">The Application interface object passed by the Adviser system.</param>
        protected ProjectStructureObserver(ADELib.Application application)
        {
            application_ = application;
            isExpress_ = Environment.CommandLine.Contains(ProjectManagerText.SwitchExpress);
            validTypeList_ = new List<string>();
            InitializeValidTypes();
        }

        /// <summary>
        /// Initializes the set of valid types.
        /// </summary>
        protected abstract void InitializeValidTypes();

        /// <summary>
        /// Registers this project structure observer.
        /// </summary>
        public virtual void Register()
        {
            handle_ = application_.AdviseProjectStructureObserver(this, ref objectType_);
        }

        /// <summary>
        /// Unregisters this project structure observer.
        /// </summary>
        public virtual void Unregister()
        {
            application_.UnadviseProjectStructureObserver(handle_);
        }

        /// <summary>
        /// Determines whether a MULTIPROG task type is valid for this edition.
        /// </summary>
        /// <param name="type">The MULTIPROG type, e.g. "CYCLIC".</param>
        /// <returns>True if the type is valid.</returns>
        protected bool IsValidType(string type)
        {
            return validTypeList_.Contains(GetDialogType(type));
        }

        /// <summary>
        /// Shows why a change is refused.
        /// </summary>
        /// <param name="message">The message.</param>
        protected void ShowChangeError(string message)
        {
            MessageBox.Show(message, ProjectManagerText.ErrorChange, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
        }

        /// <summary>
        /// Returns the dialog name of a MULTIPROG task type, or null if it is none of them.
        /// </summary>
        /// <param name="type">The MULTIPROG type.</param>
        /// <returns>The dialog name.</returns>
        internal static string GetDialogType(string type)
        {
            if (ProjectOptionTypes.Task.Multiprog.Cyclic.Equals(type, StringComparison.OrdinalIgnoreCase))
            {
                return ProjectOptionTypes.Task.Dialog.Cyclic;
            }

            if (ProjectOptionTypes.Task.Multiprog.Default.Equals(type, StringComparison.OrdinalIgnoreCase))
            {
                return ProjectOptionTypes.Task.Dialog.Default;
            }

            if (ProjectOptionTypes.Task.Multiprog.Event.Equals(type, StringComparison.OrdinalIgnoreCase))
            {
                return ProjectOptionTypes.Task.Dialog.Event;
            }

            if (ProjectOptionTypes.Task.Multiprog.System.Equals(type, StringComparison.OrdinalIgnoreCase))
            {
                return ProjectOptionTypes.Task.Dialog.System;
            }

            return null;
        }

        /// <summary>
        /// Returns the MULTIPROG type of a task type as the dialog names it.
        /// </summary>
        /// <param name="dialogType">The dialog name.</param>
        /// <returns>The MULTIPROG type.</returns>
        internal static string GetMultiprogType(string dialogType)
        {
            if (ProjectOptionTypes.Task.Dialog.Cyclic == dialogType)
            {
                return ProjectOptionTypes.Task.Multiprog.Cyclic;
            }

            if (ProjectOptionTypes.Task.Dialog.Event == dialogType)
            {
                return ProjectOptionTypes.Task.Multiprog.Event;
            }

            if (ProjectOptionTypes.Task.Dialog.System == dialogType)
            {
                return ProjectOptionTypes.Task.Multiprog.System;
            }

            return ProjectOptionTypes.Task.Multiprog.Default;
        }
    }
}
