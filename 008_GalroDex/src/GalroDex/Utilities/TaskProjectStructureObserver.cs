using System;
using ADELib;
using System.Collections.Generic;
using System.Windows.Forms;
using Ixbeza.IEC61131.RemoteProject;
using Ixbeza.IEC61131.IdeUtil;

namespace GalroDex
{
    /// <summary>
    /// This class observes project structure changes to update device task lists.
    /// </summary>
    public class TaskProjectStructureObserver : ProjectStructureObserver, IAdeProjectStructureObserver
    {
        /// <summary>
        /// I/O Group references Manager.
        /// </summary>
        private IoGroupsManager ioGroupsManager_;

        /// <summary>
        /// Task references Manager.
        /// </summary>
        private TasksManager tasksManager_;

        /// <summary>
        /// The list of new tasks for the managed resource.
        /// </summary>
        private List<NewTask> newTaskList_;

        /// <summary>
        /// The name of the configuration owning the tasks.
        /// </summary>
        private string configurationName_;

        /// <summary>
        /// The name of the resource owning the tasks.
        /// </summary>
        private string resourceName_;

        /// <summary>
        /// Occurs after new tasks have been added.
        /// </summary>
        internal event NewTasksEventHandler AfterAddNewTasks;

        /// <summary>
        /// Initializes a new instance of the TaskProjectStructureObserver class.
        /// </summary>
        /// <param name="application">The Application interface object passed by the Adviser system.</param>
        public TaskProjectStructureObserver(ADELib.Application application) : base(application)
        {
            // Restricts notifications to task objects. Register passes this array by reference.
            objectType_ = new object[] { AdeObjectType.adeObjectTypeTask };
            ioGroupsManager_ = new IoGroupsManager(application);
            tasksManager_ = new TasksManager(application);
        }

        /// <summary>
        /// Initializes the set of valid task types.
        /// </summary>
        protected override void InitializeValidTypes()
        {
            // Cyclic and Default tasks are always allowed. Event and System tasks are allowed only
            // outside the express edition.
            validTypeList_.Add(ProjectOptionTypes.Task.Dialog.Cyclic);
            validTypeList_.Add(ProjectOptionTypes.Task.Dialog.Default);
            if (!isExpress_)
            {
                validTypeList_.Add(ProjectOptionTypes.Task.Dialog.Event);
                validTypeList_.Add(ProjectOptionTypes.Task.Dialog.System);
            }
        }

        /// <summary>
        /// Registers this Project structure observer.
        /// </summary>
        public override void Register()
        {
            // The handle is kept so the subscription can be identified later.
            handle_ = application_.AdviseProjectStructureObserver(this, ref objectType_);
        }

        /// <summary>
        /// Shows the reassign I/O Group message box and makes necessary changes when its done.
        /// </summary>
        /// <param name="message">The message to display.</param>
        /// <param name="resource">The resource to manager.</param>
        /// <param name="deletedTask">The deleted task name.</param>
        /// <returns>Trus if the operation was canceled, false otherwise.</returns>
        private bool ReassignIo(string message, Resource resource, string deletedTask)
        {
            bool canceled = false;
            // The dialog gets the resource's devices, its typed tasks and the allowed types, so
            // replacement tasks stay within validTypeList_.
            IoTaskDialog ioTaskDialog = new IoTaskDialog(
                deletedTask,
                message,
                RemoteServer.ProjectManager.DeviceManager.GetDeviceList(resource),
                RemoteServer.ProjectManager.GetDeviceManager().GetTypedTaskList(resource),
                validTypeList_);

            ioTaskDialog.ShowDialog();
            canceled = ioTaskDialog.Cancel;
            if (!canceled)
            {
                // Kept until AfterDelete, which raises AfterAddNewTasks with it.
                newTaskList_ = ioTaskDialog.GetNewTaskList();
                Dictionary<string, string> deviceChangeList = ioTaskDialog.GetChangeList();
                foreach (string name in deviceChangeList.Keys)
                {
                    DeviceTask dt = (DeviceTask)RemoteServer.ProjectManager.DeviceManager.GetDeviceTaskByName(name);
                    // Each I/O group of the device is moved to the chosen task before the device's
                    // own task name changes.
                    IEnumerator<string> ioGroups = dt.IoGroups;
                    while (ioGroups.MoveNext())
                    {
                        ioGroupsManager_.SetNewTask(ioGroups.Current, deviceChangeList[name]);
                    }

                    dt.TaskName = deviceChangeList[name];
                }

                // Regenerate the Task Data File
                if (deviceChangeList.Count > 0)
                {
                    // The task data file is rewritten only when at least one device was
                    // reassigned.
                    ConfigFileGenerator.GenerateTaskFile(
                        RemoteServer.ProjectManager.GetDeviceManager().GetDeviceList(resource),
                        (IControllerResource)RemoteServer.ProjectManager.GetResource(resource.Name));
                    RemoteServer.ProjectManager.GetDeviceManager().SetModifiedConfig();
                }
            }

            // True means the user cancelled, and BeforeDelete passes this on as the delete veto.
            return canceled;
        }

        /// <summary>
        /// Gets the object list and managers reference.
        /// </summary>
        /// <param name="task">The task parent reference getter.</param>
        private void GetReferences(Task task)
        {
            ioGroupsManager_.GetReference(task);
            tasksManager_.GetReference(task);
        }

        /// <summary>
        /// Deletes the object lists and references.
        /// </summary>
        private void ReleaseReferences()
        {
            // Release the Interface Pointers
            ioGroupsManager_.ReleaseReference();
            tasksManager_.ReleaseReference();
        }

        /// <summary>
        /// This method is invoked before an object changes.
        /// </summary>
        /// <param name="objectType">The type of the object.</param>
        /// <param name="oldObject">The old object.</param>
        /// <param name="newObject">The new object.</param>
        /// <param name="cancel">Determines whether the operation has been canceled.</param>
        public void BeforeChange(AdeObjectType objectType, object oldObject, object newObject, ref bool cancel)
        {
            // Only task objects are subscribed, so newObject is expected to be a Task.
            Task task = (Task)newObject;
            if (!IsValidType(task.Type))
            {
                ShowChangeError(ProjectManagerText.InvalidTaskType);
                // Setting cancel vetoes the change, so tasks never take a type outside
                // validTypeList_.
                cancel = true;
            }
        }

        /// <summary>
        /// This method is invoked after an object changes.
        /// </summary>
        /// <param name="objectType">The type of the object.</param>
        /// <param name="newObject">The new object.</param>
        public void AfterChange(AdeObjectType objectType, object newObject)
        {
            RemoteServer.ProjectManager.GetDeviceManager().SetModifiedTaskList();
        }

        /// <summary>
        /// This method is invoked before an object is deleted.
        /// </summary>
        /// <param name="objectType">The type of the object.</param>
        /// <param name="deleteObject">The object that will be deleted.</param>
        /// <param name="cancel">Determines whether the operation has been canceled.</param>
        public void BeforeDelete(AdeObjectType objectType, object deleteObject, ref bool cancel)
        {
            try
            {
                Task task = (Task)deleteObject;
                // References taken here are released right away if the delete is cancelled,
                // otherwise in AfterDelete.
                GetReferences(task);
                // Walks Task -> Tasks -> Resource -> Resources -> Configuration. The names are
                // saved for the event raised in AfterDelete.
                configurationName_ = ((Configuration)((Resources)((Resource)((Tasks)task.Parent).Parent).Parent).Parent).Name;
                resourceName_ = ((Resource)((Tasks)task.Parent).Parent).Name;

                // The reassignment dialog appears only when a device uses the task being deleted.
                if (RemoteServer.ProjectManager.DeviceManager.HasDeviceAssigned(task.Name))
                {
                    string message = string.Format(ProjectManagerText.ReassignIoFormat, task.Name);
                    cancel = ReassignIo(message, (Resource)((Tasks)task.Parent).Parent, task.Name);
                }

                if (cancel)
                {
                    ReleaseReferences();
                }
            }
            catch (Exception e)
            {
                // Errors are only shown to the user. cancel keeps whatever value it had when the
                // exception occurred.
                MessageBox.Show(e.Message);
            }
        }

        /// <summary>
        /// This method is invoked after an object is deleted.
        /// </summary>
        /// <param name="objectType">The type of the object.</param>
        /// <param name="deleteObject">The object that will be deleted.</param>
        public void AfterDelete(AdeObjectType objectType, object deleteObject)
        {
            ReleaseReferences();
            // Raised only when the dialog produced new tasks and there is a subscriber.
            if (newTaskList_ != null && newTaskList_.Count > 0 && AfterAddNewTasks != null)
            {
                AfterAddNewTasks(this, new NewTasksEventArgs(newTaskList_, configurationName_, resourceName_));
            }

            // Cleared so a later delete that shows no dialog does not raise the event again with
            // stale tasks.
            newTaskList_ = null;

            RemoteServer.ProjectManager.GetDeviceManager().SetModifiedTaskList();
        }

        /// <summary>
        /// This method is invoked before an object is inserted.
        /// </summary>
        /// <param name="objectType">The type of the object.</param>
        /// <param name="insertObject">The object that will be inserted.</param>
        /// <param name="cancel">Determines whether the operation has been canceled.</param>
        public void BeforeInsert(AdeObjectType objectType, object insertObject, ref bool cancel)
        {
        }

        /// <summary>
        /// This method is invoked after an object is inserted.
        /// </summary>
        /// <param name="objectType">The type of the object.</param>
        /// <param name="insertObject">The object that will be inserted.</param>
        public void AfterInsert(AdeObjectType objectType, object insertObject)
        {
            // Every insert, change or delete of a task marks the device task list as modified.
            RemoteServer.ProjectManager.GetDeviceManager().SetModifiedTaskList();
        }
    }
}
