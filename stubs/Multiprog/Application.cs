// Stand-in for MULTIPROG's automation interop (ADELib), not MULTIPROG itself.
// The Application coclass: the open project, the advised observers and framework extensions, and the
// methods through which a host program (stubs/Multiprog/Host, multiprog.exe) plays the IDE: open and
// close a project, add and delete a task, change a task's type, start a download, execute a toolbar command.
// Each of them notifies the observers as MULTIPROG does: Before... with a cancel flag (the first
// observer that cancels stops the action), then After.... An exception thrown by an observer is
// written to System.Diagnostics.Trace and taken as "not cancelled", as a COM host would ignore a
// failed callback.
//
// Attaching, as COM would hand out the running IDE:
// - The Application that opens a project records it in the file "multiprog.open" in the folder of
//   this assembly (Application.Path, the build's bin/ folder): line 1 the project file's full path,
//   line 2 the process id. Closing the project deletes the record.
// - A new Application (in any process, e.g. the configuration tool's `new ADELib.Application()`)
//   attaches to the recorded project while the recording process runs, and lets go of it when the
//   record goes away or names another project. Its changes go to the project file at once, and each
//   Application takes in the others' changes from the file before it reads (see ProjectModel.cs).
// - Observers are called only in the process whose Application made the change; another process's
//   Application sees the change in the model, but its observers are not called.
// - An Application created where no running IDE has a project open is an embedded IDE: as MULTIPROG runs
//   its add-ins there, it connects the add-in that a running host was started with (the host records it in
//   "multiprog.addin" beside "multiprog.open": the add-in assembly's full path, the host's process id, the
//   add-in's type name), so that a project opened there runs the add-in's observers.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Xml;

namespace ADELib
{
    /// <summary>
    /// The IDE's application object.
    /// </summary>
    public class Application : _Application
    {
        #region Constructors

        /// <summary>
        /// Creates the application object, attached to the project that a running IDE (host) has open, if any.
        /// </summary>
        public Application()
        {
            projectObservers_ = new List<Advice>();
            saveObservers_ = new List<Advice>();
            structureObservers_ = new List<Advice>();
            loadObservers_ = new List<Advice>();
            extensions_ = new List<Advice>();
            firstInstance_ = ReadRecord(RecordFileName) == null;
            properties_ = new Properties(this);
            CheckAttach();
            if (firstInstance_)
            {
                ConnectAddIn();
            }
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// The open project, or null.
        /// </summary>
        public Project ActiveProject
        {
            get
            {
                CheckAttach();
                return project_;
            }
        }

        /// <summary>
        /// The IDE's installation folder: the folder of this assembly.
        /// </summary>
        public string Path
        {
            get
            {
                return System.IO.Path.GetDirectoryName(new Uri(typeof(Application).Assembly.CodeBase).LocalPath);
            }
        }

        /// <summary>
        /// Whether the IDE's window is shown (the stand-in has none; the value is kept).
        /// </summary>
        public bool Visible
        {
            get
            {
                return visible_;
            }
            set
            {
                visible_ = value;
            }
        }

        /// <summary>
        /// The application's properties.
        /// </summary>
        public Properties Properties
        {
            get
            {
                return properties_;
            }
        }

        #endregion

        #region Public Methods (the API that the code calls)

        /// <summary>
        /// Whether a project is open.
        /// </summary>
        /// <returns>True when a project is open.</returns>
        public bool IsProjectOpen()
        {
            return ActiveProject != null;
        }

        /// <summary>
        /// Opens a project file: closes the open project first (observers may cancel), then BeforeProjectOpen
        /// (may cancel), load, record in "multiprog.open", AfterProjectOpen.
        /// </summary>
        /// <param name="fileName">The project file.</param>
        /// <param name="confirmRule">Whether to ask the user (the stand-in asks nobody).</param>
        public void OpenProject(string fileName, AdeConfirmRule confirmRule)
        {
            string fullName = System.IO.Path.GetFullPath(fileName);
            if (!File.Exists(fullName))
            {
                throw new FileNotFoundException("The project file does not exist.", fullName);
            }

            if (!CloseProject())
            {
                return;
            }

            string name = System.IO.Path.GetFileNameWithoutExtension(fullName);
            if (Before(projectObservers_, null, "BeforeProjectOpen", delegate(object sink, ref bool cancel)
                {
                    ((IAdeProjectObserver)sink).BeforeProjectOpen(name, ref cancel);
                }))
            {
                return;
            }

            project_ = new Project(this, fullName);
            owner_ = true;
            ownRecord_ = fullName + "\n" + Process.GetCurrentProcess().Id + "\n";
            try
            {
                File.WriteAllText(RecordFileName, ownRecord_);
            }
            catch (IOException e)
            {
                Report("recording the open project", e);
            }
            catch (UnauthorizedAccessException e)
            {
                Report("recording the open project", e);
            }

            After(projectObservers_, null, "AfterProjectOpen", delegate(object sink)
            {
                ((IAdeProjectObserver)sink).AfterProjectOpen(name);
            });
        }

        /// <summary>
        /// Advises a project observer.
        /// </summary>
        /// <param name="observer">The observer.</param>
        /// <returns>The cookie for <see cref="UnadviseProjectObserver"/>.</returns>
        public int AdviseProjectObserver(IAdeProjectObserver observer)
        {
            return Advise(projectObservers_, observer, null, null);
        }

        /// <summary>
        /// Unadvises a project observer.
        /// </summary>
        /// <param name="cookie">The cookie from <see cref="AdviseProjectObserver"/>.</param>
        public void UnadviseProjectObserver(int cookie)
        {
            Unadvise(projectObservers_, cookie);
        }

        /// <summary>
        /// Advises a save observer for some object types.
        /// </summary>
        /// <param name="observer">The observer.</param>
        /// <param name="objectTypes">The <see cref="AdeObjectType"/> values to be told about.</param>
        /// <returns>A cookie.</returns>
        public int AdviseSaveObserver(IAdeSaveObserver observer, ref object[] objectTypes)
        {
            return Advise(saveObservers_, observer, objectTypes, null);
        }

        /// <summary>
        /// Advises a project structure observer for some object types.
        /// </summary>
        /// <param name="observer">The observer: an object that implements <see cref="IAdeProjectStructureObserver"/>.</param>
        /// <param name="objectTypes">The <see cref="AdeObjectType"/> values to be told about.</param>
        /// <returns>The cookie for <see cref="UnadviseProjectStructureObserver"/>.</returns>
        public int AdviseProjectStructureObserver(object observer, ref object[] objectTypes)
        {
            if (observer != null && !(observer is IAdeProjectStructureObserver))
            {
                throw new ArgumentException("The observer does not implement IAdeProjectStructureObserver.", "observer");
            }

            return Advise(structureObservers_, observer, objectTypes, null);
        }

        /// <summary>
        /// Unadvises a project structure observer.
        /// </summary>
        /// <param name="cookie">The cookie from <see cref="AdviseProjectStructureObserver"/>.</param>
        public void UnadviseProjectStructureObserver(int cookie)
        {
            Unadvise(structureObservers_, cookie);
        }

        /// <summary>
        /// Advises an up/download observer.
        /// </summary>
        /// <param name="observer">The observer.</param>
        /// <returns>The cookie for <see cref="UnadviseUpDownloadObserver"/>.</returns>
        public int AdviseUpDownloadObserver(IAdeUpDownloadObserver observer)
        {
            return Advise(loadObservers_, observer, null, null);
        }

        /// <summary>
        /// Unadvises an up/download observer.
        /// </summary>
        /// <param name="cookie">The cookie from <see cref="AdviseUpDownloadObserver"/>.</param>
        public void UnadviseUpDownloadObserver(int cookie)
        {
            Unadvise(loadObservers_, cookie);
        }

        /// <summary>
        /// Advises a framework extension (commands, menus, toolbars) of an add-in.
        /// </summary>
        /// <param name="addInName">The add-in's name.</param>
        /// <param name="commandTarget">Executes the commands.</param>
        /// <param name="externalResources">Describes the commands and toolbars.</param>
        /// <returns>The cookie for <see cref="UnadviseFrameworkExtension2"/>.</returns>
        public int AdviseFrameworkExtension2(string addInName, IAdeCommandTarget commandTarget, IAdeExternalResources2 externalResources)
        {
            return Advise(extensions_, commandTarget, null, externalResources);
        }

        /// <summary>
        /// Unadvises a framework extension.
        /// </summary>
        /// <param name="cookie">The cookie from <see cref="AdviseFrameworkExtension2"/>.</param>
        public void UnadviseFrameworkExtension2(int cookie)
        {
            Unadvise(extensions_, cookie);
        }

        #endregion

        #region Public Methods (for the host program)

        /// <summary>
        /// Closes the open project: BeforeProjectClose (may cancel), close, delete the "multiprog.open"
        /// record if this Application wrote it, AfterProjectClose. An attached Application only lets go
        /// of the project (and attaches again when the record changes).
        /// </summary>
        /// <returns>True when no project is open afterwards; false when an observer cancelled.</returns>
        public bool CloseProject()
        {
            Project project = ActiveProject;
            if (project == null)
            {
                return true;
            }

            string name = project.Name;
            if (Before(projectObservers_, null, "BeforeProjectClose", delegate(object sink, ref bool cancel)
                {
                    ((IAdeProjectObserver)sink).BeforeProjectClose(name, ref cancel);
                }))
            {
                return false;
            }

            project.Close();
            project_ = null;
            if (owner_)
            {
                owner_ = false;
                try
                {
                    if (File.Exists(RecordFileName) && File.ReadAllText(RecordFileName) == ownRecord_)
                    {
                        File.Delete(RecordFileName);
                    }
                }
                catch (IOException e)
                {
                    Report("deleting the open-project record", e);
                }

                attachedRecord_ = ReadRecord(RecordFileName);
            }

            After(projectObservers_, null, "AfterProjectClose", delegate(object sink)
            {
                ((IAdeProjectObserver)sink).AfterProjectClose(name);
            });
            return true;
        }

        /// <summary>
        /// Adds a task to a resource (BeforeInsert, then AfterInsert, to the observers advised for tasks).
        /// </summary>
        /// <param name="configurationName">The configuration, or null for the first.</param>
        /// <param name="resourceName">The resource, or null for the first.</param>
        /// <param name="taskName">The new task's name.</param>
        /// <param name="taskType">The new task's type, e.g. "CYCLIC".</param>
        /// <returns>The new task, or null when an observer cancelled.</returns>
        public Task AddTask(string configurationName, string resourceName, string taskName, string taskType)
        {
            Resource resource = FindResource(configurationName, resourceName);
            return resource.Tasks.Insert(taskName, taskType);
        }

        /// <summary>
        /// Deletes a task of a resource (BeforeDelete, then AfterDelete, to the observers advised for tasks).
        /// </summary>
        /// <param name="configurationName">The configuration, or null for the first.</param>
        /// <param name="resourceName">The resource, or null for the first.</param>
        /// <param name="taskName">The task's name.</param>
        /// <returns>True when deleted; false when an observer cancelled.</returns>
        public bool DeleteTask(string configurationName, string resourceName, string taskName)
        {
            Tasks tasks = FindResource(configurationName, resourceName).Tasks;
            return tasks.Items.Delete(tasks.Items.Named(taskName), AdeObjectType.adeObjectTypeTask);
        }

        /// <summary>
        /// Changes a task's type (BeforeChange with the task as it is and as it will be, then AfterChange, to the
        /// observers advised for tasks).
        /// </summary>
        /// <param name="configurationName">The configuration, or null for the first.</param>
        /// <param name="resourceName">The resource, or null for the first.</param>
        /// <param name="taskName">The task's name.</param>
        /// <param name="newType">The new type.</param>
        /// <returns>True when changed; false when an observer cancelled.</returns>
        public bool ModifyTask(string configurationName, string resourceName, string taskName, string newType)
        {
            Tasks tasks = FindResource(configurationName, resourceName).Tasks;
            Task task = tasks.Items.Named(taskName);
            Task changed = new Task(tasks);
            changed.Set(task.Name, newType);
            if (NotifyBeforeChange(AdeObjectType.adeObjectTypeTask, task, changed))
            {
                return false;
            }

            task.Set(changed.Name, changed.Type);
            tasks.Parent.Project.Changed();
            NotifyAfterChange(AdeObjectType.adeObjectTypeTask, task);
            return true;
        }

        /// <summary>
        /// Starts a download of a resource: BeforeLoad to each up/download observer (may cancel). The stand-in
        /// has no controller to load, so a download that nobody cancels is done at once.
        /// </summary>
        /// <param name="configurationName">The configuration, or null for the first.</param>
        /// <param name="resourceName">The resource, or null for the first.</param>
        /// <returns>True when the download went ahead; false when an observer cancelled.</returns>
        public bool StartDownload(string configurationName, string resourceName)
        {
            Resource resource = FindResource(configurationName, resourceName);
            return !Before(loadObservers_, null, "BeforeLoad", delegate(object sink, ref bool cancel)
            {
                ((IAdeUpDownloadObserver)sink).BeforeLoad(AdeLoadDirection.adeLoadDirectionDownload,
                                                          AdeUpDownloadType.adeUpDownloadTypeAll, resource, ref cancel);
            });
        }

        /// <summary>
        /// The command ids of all advised framework extensions (their toolbar buttons).
        /// </summary>
        /// <returns>The ids.</returns>
        public int[] GetCommandIds()
        {
            List<int> ids = new List<int>();
            foreach (Advice advice in Snapshot(extensions_))
            {
                Array commandIds = ((IAdeExternalResources2)advice.Resources).GetCommandIDs();
                if (commandIds != null)
                {
                    foreach (object id in commandIds)
                    {
                        ids.Add(Convert.ToInt32(id));
                    }
                }
            }

            return ids.ToArray();
        }

        /// <summary>
        /// Executes a toolbar command, as a click on its button does: the extension that lists the command is
        /// asked for its status and, when it reports AdeStatusSupported, executes it.
        /// </summary>
        /// <param name="commandId">The command.</param>
        /// <returns>True when executed; false when no extension has it or it is not supported now.</returns>
        public bool ExecuteCommand(int commandId)
        {
            foreach (Advice advice in Snapshot(extensions_))
            {
                Array commandIds = ((IAdeExternalResources2)advice.Resources).GetCommandIDs();
                if (commandIds == null || Array.IndexOf(commandIds, commandId) < 0)
                {
                    continue;
                }

                IAdeCommandTarget target = (IAdeCommandTarget)advice.Sink;
                if (target.GetStatus(commandId) != (int)AdeStatus.AdeStatusSupported)
                {
                    return false;
                }

                target.Execute(commandId);
                return true;
            }

            return false;
        }

        #endregion

        #region Internal Members

        /// <summary>
        /// Whether no running IDE had a project open when this Application was created.
        /// </summary>
        internal bool FirstInstance
        {
            get
            {
                return firstInstance_;
            }
        }

        /// <summary>BeforeInsert to the structure observers advised for a type; true when one cancelled.</summary>
        internal bool NotifyBeforeInsert(AdeObjectType objectType, object item)
        {
            return Before(structureObservers_, objectType, "BeforeInsert", delegate(object sink, ref bool cancel)
            {
                ((IAdeProjectStructureObserver)sink).BeforeInsert(objectType, item, ref cancel);
            });
        }

        /// <summary>AfterInsert to the structure observers advised for a type.</summary>
        internal void NotifyAfterInsert(AdeObjectType objectType, object item)
        {
            After(structureObservers_, objectType, "AfterInsert", delegate(object sink)
            {
                ((IAdeProjectStructureObserver)sink).AfterInsert(objectType, item);
            });
        }

        /// <summary>BeforeDelete to the structure observers advised for a type; true when one cancelled.</summary>
        internal bool NotifyBeforeDelete(AdeObjectType objectType, object item)
        {
            return Before(structureObservers_, objectType, "BeforeDelete", delegate(object sink, ref bool cancel)
            {
                ((IAdeProjectStructureObserver)sink).BeforeDelete(objectType, item, ref cancel);
            });
        }

        /// <summary>AfterDelete to the structure observers advised for a type.</summary>
        internal void NotifyAfterDelete(AdeObjectType objectType, object item)
        {
            After(structureObservers_, objectType, "AfterDelete", delegate(object sink)
            {
                ((IAdeProjectStructureObserver)sink).AfterDelete(objectType, item);
            });
        }

        /// <summary>BeforeChange to the structure observers advised for a type; true when one cancelled.</summary>
        internal bool NotifyBeforeChange(AdeObjectType objectType, object oldItem, object newItem)
        {
            return Before(structureObservers_, objectType, "BeforeChange", delegate(object sink, ref bool cancel)
            {
                ((IAdeProjectStructureObserver)sink).BeforeChange(objectType, oldItem, newItem, ref cancel);
            });
        }

        /// <summary>AfterChange to the structure observers advised for a type.</summary>
        internal void NotifyAfterChange(AdeObjectType objectType, object item)
        {
            After(structureObservers_, objectType, "AfterChange", delegate(object sink)
            {
                ((IAdeProjectStructureObserver)sink).AfterChange(objectType, item);
            });
        }

        #endregion

        #region Private Methods

        private delegate void BeforeCall(object sink, ref bool cancel);

        /// <summary>
        /// Calls the Before... callback of the advised sinks (those advised for the type, when one is given)
        /// until one cancels.
        /// </summary>
        private static bool Before(List<Advice> advices, AdeObjectType? objectType, string callback, BeforeCall call)
        {
            bool cancel = false;
            foreach (Advice advice in Snapshot(advices))
            {
                if (objectType.HasValue && !advice.IsFor(objectType.Value))
                {
                    continue;
                }

                try
                {
                    call(advice.Sink, ref cancel);
                }
                catch (Exception e)
                {
                    Report(callback, e);
                }

                if (cancel)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Calls the After... callback of the advised sinks (those advised for the type, when one is given).
        /// </summary>
        private static void After(List<Advice> advices, AdeObjectType? objectType, string callback, Action<object> call)
        {
            foreach (Advice advice in Snapshot(advices))
            {
                if (objectType.HasValue && !advice.IsFor(objectType.Value))
                {
                    continue;
                }

                try
                {
                    call(advice.Sink);
                }
                catch (Exception e)
                {
                    Report(callback, e);
                }
            }
        }

        private static List<Advice> Snapshot(List<Advice> advices)
        {
            lock (advices)
            {
                return new List<Advice>(advices);
            }
        }

        private static void Report(string what, Exception e)
        {
            Trace.TraceError("ADELib stand-in: {0} failed: {1}", what, e);
        }

        private int Advise(List<Advice> advices, object sink, object[] objectTypes, object resources)
        {
            if (sink == null)
            {
                throw new ArgumentNullException("sink");
            }

            lock (advices)
            {
                Advice advice = new Advice(System.Threading.Interlocked.Increment(ref lastCookie_), sink, objectTypes, resources);
                advices.Add(advice);
                return advice.Cookie;
            }
        }

        private static void Unadvise(List<Advice> advices, int cookie)
        {
            lock (advices)
            {
                advices.RemoveAll(delegate(Advice advice)
                {
                    return advice.Cookie == cookie;
                });
            }
        }

        private Resource FindResource(string configurationName, string resourceName)
        {
            Project project = ActiveProject;
            if (project == null)
            {
                throw new InvalidOperationException("No project is open.");
            }

            Configurations configurations = project.Hardware.Configurations;
            Configuration configuration = configurationName == null ? configurations.Item(1) : configurations.Item(configurationName);
            return resourceName == null ? configuration.Resources.Item(1) : configuration.Resources.Item(resourceName);
        }

        /// <summary>
        /// For an Application that has not opened its project itself: attaches to the recorded project, or
        /// lets go of it when the record has gone or changed.
        /// </summary>
        private void CheckAttach()
        {
            if (owner_)
            {
                return;
            }

            string record = ReadRecord(RecordFileName);
            if (record == attachedRecord_)
            {
                return;
            }

            if (project_ != null)
            {
                project_.Close();
                project_ = null;
            }

            attachedRecord_ = null;
            if (record != null)
            {
                try
                {
                    project_ = new Project(this, record.Split('\n')[0].Trim());
                    attachedRecord_ = record;
                }
                catch (IOException e)
                {
                    Report("attaching to the open project", e);
                }
                catch (XmlException e)
                {
                    Report("attaching to the open project", e);
                }
            }
        }

        /// <summary>
        /// Connects the add-in that a running host records in "multiprog.addin", as an embedded IDE runs its add-ins.
        /// </summary>
        private void ConnectAddIn()
        {
            string record = ReadRecord(System.IO.Path.Combine(Path, "multiprog.addin"));
            if (record == null)
            {
                return;
            }

            try
            {
                string[] lines = record.Split('\n');
                IAdeAddIn addIn = (IAdeAddIn)Activator.CreateInstance(System.Reflection.Assembly.LoadFrom(lines[0].Trim()).GetType(lines[2].Trim(), true));
                Array custom = new object[0];
                addIn.OnConnection(this, AdeConnectMode.adeConnectModeStartup, addIn, ref custom);
                addIn.OnStartupComplete(ref custom);
                addIn_ = addIn;
            }
            catch (Exception e)
            {
                Report("connecting the add-in", e);
            }
        }

        /// <summary>
        /// The text of a record ("multiprog.open", "multiprog.addin") when it names an existing file and a running
        /// process, else null.
        /// </summary>
        private string ReadRecord(string fileName)
        {
            try
            {
                if (!File.Exists(fileName))
                {
                    return null;
                }

                string record = File.ReadAllText(fileName);
                string[] lines = record.Split('\n');
                int processId;
                if (lines.Length < 2 || !File.Exists(lines[0].Trim()) || !int.TryParse(lines[1].Trim(), out processId))
                {
                    return null;
                }

                if (processId != Process.GetCurrentProcess().Id)
                {
                    using (Process process = Process.GetProcessById(processId))
                    {
                        if (process.HasExited)
                        {
                            return null;
                        }
                    }
                }

                return record;
            }
            catch (ArgumentException)
            {
                return null; // no such process
            }
            catch (InvalidOperationException)
            {
                return null;
            }
            catch (IOException)
            {
                return null;
            }
        }

        private string RecordFileName
        {
            get
            {
                return System.IO.Path.Combine(Path, "multiprog.open");
            }
        }

        #endregion

        #region Private Types

        /// <summary>
        /// An advised sink.
        /// </summary>
        private sealed class Advice
        {
            internal Advice(int cookie, object sink, object[] objectTypes, object resources)
            {
                cookie_ = cookie;
                sink_ = sink;
                objectTypes_ = objectTypes;
                resources_ = resources;
            }

            /// <summary>The cookie that unadvises the sink.</summary>
            internal int Cookie
            {
                get
                {
                    return cookie_;
                }
            }

            /// <summary>The observer or command target.</summary>
            internal object Sink
            {
                get
                {
                    return sink_;
                }
            }

            /// <summary>The external resources of a framework extension.</summary>
            internal object Resources
            {
                get
                {
                    return resources_;
                }
            }

            /// <summary>
            /// Whether the sink was advised for an object type (a sink advised without types hears all).
            /// </summary>
            internal bool IsFor(AdeObjectType objectType)
            {
                if (objectTypes_ == null)
                {
                    return true;
                }

                foreach (object type in objectTypes_)
                {
                    if (type != null && Convert.ToInt32(type) == (int)objectType)
                    {
                        return true;
                    }
                }

                return false;
            }

            private int cookie_;
            private object sink_;
            private object[] objectTypes_;
            private object resources_;
        }

        #endregion

        #region Private Members

        private Project project_;
        private IAdeAddIn addIn_;
        private bool owner_;
        private string ownRecord_;
        private string attachedRecord_;
        private bool visible_;
        private bool firstInstance_;
        private Properties properties_;
        private int lastCookie_;
        private List<Advice> projectObservers_;
        private List<Advice> saveObservers_;
        private List<Advice> structureObservers_;
        private List<Advice> loadObservers_;
        private List<Advice> extensions_;

        #endregion
    }

    /// <summary>
    /// The application's properties.
    /// </summary>
    public class Properties
    {
        internal Properties(Application application)
        {
            application_ = application;
        }

        /// <summary>
        /// A property.
        /// </summary>
        /// <param name="property">Which property.</param>
        /// <returns>The property.</returns>
        public Property Item(AdeApplicationProperty property)
        {
            return new Property(application_.FirstInstance);
        }

        private Application application_;
    }

    /// <summary>
    /// An application property.
    /// </summary>
    public class Property
    {
        internal Property(object value)
        {
            value_ = value;
        }

        /// <summary>
        /// The property's value.
        /// </summary>
        public object Value
        {
            get
            {
                return value_;
            }
        }

        private object value_;
    }
}
