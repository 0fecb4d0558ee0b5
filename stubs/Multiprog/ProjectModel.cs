// Stand-in for MULTIPROG's automation interop (ADELib), not MULTIPROG itself.
// The project model: Project -> Hardware -> Configurations -> Configuration -> Resources -> Resource
// -> Tasks, IoGroups, Variables (with Variables.Groups), plus the project's Libraries.
//
// - Positions given to Item(int)/get_Item(int) start at 1, as in COM collections; names are
//   compared without regard to case. A missing position or name throws.
// - Every change made through this API (Create, Delete, property setters) is written to the
//   project file at once (ProjectFile), and every read first takes in changes that another
//   Application (another process attached to the same project) wrote to the file. Objects keep
//   their identity across such reloads: they are matched by name.
// - Inserting and deleting tasks, IO groups and variable groups notifies the project structure
//   observers advised for that object type (Before... with a cancel flag, then After...). A
//   Create or Delete that an observer cancels throws a COMException.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;
using System.Xml;

namespace ADELib
{
    #region Project and hardware

    /// <summary>
    /// An open project. Its file is "&lt;folder&gt;\&lt;Name&gt;.&lt;ext&gt;" (XML, see ProjectFile);
    /// <see cref="FullName"/> is the folder, which also holds the resources' folders (C\&lt;configuration&gt;\R\&lt;resource&gt;).
    /// </summary>
    public class Project : _Project
    {
        #region Constructors

        /// <summary>
        /// Loads a project file.
        /// </summary>
        /// <param name="application">The Application that has the project open.</param>
        /// <param name="fileName">Full path of the project file.</param>
        internal Project(Application application, string fileName)
        {
            application_ = application;
            fileName_ = fileName;
            hardware_ = new Hardware(this);
            libraries_ = new Libraries(this);
            lock_ = new object();
            Load(new FileInfo(fileName_));
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// The project's name: the file name without its extension.
        /// </summary>
        public string Name
        {
            get
            {
                return System.IO.Path.GetFileNameWithoutExtension(fileName_);
            }
        }

        /// <summary>
        /// The project folder: the folder that holds the project file.
        /// </summary>
        public string FullName
        {
            get
            {
                return System.IO.Path.GetDirectoryName(fileName_);
            }
        }

        /// <summary>
        /// The hardware tree.
        /// </summary>
        public Hardware Hardware
        {
            get
            {
                Refresh();
                return hardware_;
            }
        }

        /// <summary>
        /// The libraries that the project uses.
        /// </summary>
        public Libraries Libraries
        {
            get
            {
                Refresh();
                return libraries_;
            }
        }

        #endregion

        #region Internal Members

        /// <summary>
        /// The Application that has the project open.
        /// </summary>
        internal Application Application
        {
            get
            {
                return application_;
            }
        }

        /// <summary>
        /// Full path of the project file.
        /// </summary>
        internal string FileName
        {
            get
            {
                return fileName_;
            }
        }

        /// <summary>
        /// The hardware tree, without a reload.
        /// </summary>
        internal Hardware HardwareItem
        {
            get
            {
                return hardware_;
            }
        }

        /// <summary>
        /// The libraries, without a reload.
        /// </summary>
        internal Libraries LibrariesItem
        {
            get
            {
                return libraries_;
            }
        }

        /// <summary>
        /// Takes in the project file if someone else has written it since it was last read or written here.
        /// </summary>
        internal void Refresh()
        {
            lock (lock_)
            {
                if (loading_ || closed_)
                {
                    return;
                }

                FileInfo info = new FileInfo(fileName_);
                if (!info.Exists || (info.LastWriteTimeUtc == fileTime_ && info.Length == fileLength_))
                {
                    return;
                }

                try
                {
                    Load(info);
                }
                catch (IOException)
                {
                    // being written: read it next time
                }
                catch (XmlException)
                {
                    // being written: read it next time
                }
            }
        }

        /// <summary>
        /// Writes the project file after a change.
        /// </summary>
        internal void Changed()
        {
            lock (lock_)
            {
                if (closed_)
                {
                    throw new COMException("The project has been closed.");
                }

                ProjectFile.Write(this);
                FileInfo info = new FileInfo(fileName_);
                fileTime_ = info.LastWriteTimeUtc;
                fileLength_ = info.Length;
            }
        }

        /// <summary>
        /// Marks the project closed: no more reloads, and changes throw.
        /// </summary>
        internal void Close()
        {
            closed_ = true;
        }

        #endregion

        #region Private Methods

        private void Load(FileInfo info)
        {
            DateTime time = info.LastWriteTimeUtc;
            long length = info.Length;
            loading_ = true;
            try
            {
                ProjectFile.Read(this);
            }
            finally
            {
                loading_ = false;
            }

            fileTime_ = time;
            fileLength_ = length;
        }

        #endregion

        #region Private Members

        private Application application_;
        private string fileName_;
        private Hardware hardware_;
        private Libraries libraries_;
        private object lock_;
        private DateTime fileTime_;
        private long fileLength_;
        private bool loading_;
        private bool closed_;

        #endregion
    }

    /// <summary>
    /// The hardware tree of a project.
    /// </summary>
    public class Hardware : _Hardware
    {
        internal Hardware(Project project)
        {
            configurations_ = new Configurations(project);
        }

        /// <summary>
        /// The configurations.
        /// </summary>
        public Configurations Configurations
        {
            get
            {
                return configurations_;
            }
        }

        private Configurations configurations_;
    }

    /// <summary>
    /// The configurations of a project.
    /// </summary>
    public class Configurations : NamedCollection<Configuration>, _Configurations
    {
        internal Configurations(Project project)
            : base(project)
        {
            project_ = project;
        }

        /// <summary>The configuration with a name (property-getter form of <see cref="Item(string)"/>).</summary>
        /// <param name="name">The name.</param>
        /// <returns>The configuration.</returns>
        public Configuration get_Item(string name)
        {
            return Items.Named(name);
        }

        internal Project Project
        {
            get
            {
                return project_;
            }
        }

        private Project project_;
    }

    /// <summary>
    /// A configuration (a controller).
    /// </summary>
    public class Configuration : _Configuration, IStoredItem
    {
        internal Configuration(Configurations parent)
        {
            parent_ = parent;
            resources_ = new Resources(this);
        }

        /// <summary>The configuration's name.</summary>
        public string Name
        {
            get
            {
                return name_;
            }
        }

        /// <summary>The PLC type; setting it writes the project file.</summary>
        public string PlcType
        {
            get
            {
                return plcType_;
            }
            set
            {
                Project.Refresh();
                plcType_ = value;
                Project.Changed();
            }
        }

        /// <summary>The resources.</summary>
        public Resources Resources
        {
            get
            {
                return resources_;
            }
        }

        internal Project Project
        {
            get
            {
                return parent_.Project;
            }
        }

        void IStoredItem.Read(XmlElement element)
        {
            name_ = ProjectFile.Text(element, "name");
            plcType_ = ProjectFile.Text(element, "plcType");
            resources_.Items.Merge(ProjectFile.Children(element, "Resource"), "name", () => new Resource(resources_));
        }

        void IStoredItem.Write(XmlElement parent)
        {
            XmlElement element = ProjectFile.Append(parent, "Configuration");
            element.SetAttribute("name", name_);
            element.SetAttribute("plcType", plcType_);
            resources_.Items.Write(element);
        }

        private Configurations parent_;
        private string name_;
        private string plcType_;
        private Resources resources_;
    }

    /// <summary>
    /// The resources of a configuration.
    /// </summary>
    public class Resources : NamedCollection<Resource>, _Resources
    {
        internal Resources(Configuration parent)
            : base(parent.Project)
        {
            parent_ = parent;
        }

        /// <summary>The owning configuration.</summary>
        public Configuration Parent
        {
            get
            {
                return parent_;
            }
        }

        /// <summary>The resource with a name (property-getter form of <see cref="Item(string)"/>).</summary>
        /// <param name="name">The name.</param>
        /// <returns>The resource.</returns>
        public Resource get_Item(string name)
        {
            return Items.Named(name);
        }

        private Configuration parent_;
    }

    /// <summary>
    /// A resource (the PLC runtime of a configuration).
    /// </summary>
    public class Resource : _Resource, IStoredItem
    {
        internal Resource(Resources parent)
        {
            parent_ = parent;
            tasks_ = new Tasks(this);
            ioGroups_ = new IoGroups(this);
            variableGroups_ = new VariableGroups(this);
            variables_ = new Variables(this, null);
        }

        /// <summary>The resource's name.</summary>
        public string Name
        {
            get
            {
                return name_;
            }
        }

        /// <summary>The resource's folder: &lt;project folder&gt;\C\&lt;configuration&gt;\R\&lt;resource&gt;.</summary>
        public string Path
        {
            get
            {
                return System.IO.Path.Combine(Project.FullName, "C", parent_.Parent.Name, "R", name_);
            }
        }

        /// <summary>The processor type; setting it writes the project file.</summary>
        public string ProcessorType
        {
            get
            {
                return processorType_;
            }
            set
            {
                Project.Refresh();
                processorType_ = value;
                Project.Changed();
            }
        }

        /// <summary>The tasks.</summary>
        public Tasks Tasks
        {
            get
            {
                return tasks_;
            }
        }

        /// <summary>The IO groups.</summary>
        public IoGroups IoGroups
        {
            get
            {
                return ioGroups_;
            }
        }

        /// <summary>All variables of the resource; their groups are <see cref="ADELib.Variables.Groups"/>.</summary>
        public Variables Variables
        {
            get
            {
                return variables_;
            }
        }

        /// <summary>The resources collection that holds this resource.</summary>
        public Resources Parent
        {
            get
            {
                return parent_;
            }
        }

        /// <summary>The Application that has the project open.</summary>
        public Application Application
        {
            get
            {
                return Project.Application;
            }
        }

        internal Project Project
        {
            get
            {
                return parent_.Parent.Project;
            }
        }

        internal VariableGroups VariableGroups
        {
            get
            {
                return variableGroups_;
            }
        }

        void IStoredItem.Read(XmlElement element)
        {
            name_ = ProjectFile.Text(element, "name");
            processorType_ = ProjectFile.Text(element, "processorType");
            tasks_.Items.Merge(ProjectFile.Children(element, "Task"), "name", () => new Task(tasks_));
            ioGroups_.Items.Merge(ProjectFile.Children(element, "IoGroup"), "name", () => new IoGroup(ioGroups_));
            variableGroups_.Items.Merge(ProjectFile.Children(element, "VariableGroup"), "name", () => new VariableGroup(variableGroups_));
        }

        void IStoredItem.Write(XmlElement parent)
        {
            XmlElement element = ProjectFile.Append(parent, "Resource");
            element.SetAttribute("name", name_);
            element.SetAttribute("processorType", processorType_);
            tasks_.Items.Write(element);
            ioGroups_.Items.Write(element);
            variableGroups_.Items.Write(element);
        }

        private Resources parent_;
        private string name_;
        private string processorType_;
        private Tasks tasks_;
        private IoGroups ioGroups_;
        private VariableGroups variableGroups_;
        private Variables variables_;
    }

    #endregion

    #region Tasks

    /// <summary>
    /// The tasks of a resource.
    /// </summary>
    public class Tasks : IndexedCollection<Task>, _Tasks
    {
        internal Tasks(Resource parent)
            : base(parent.Project)
        {
            parent_ = parent;
        }

        /// <summary>The owning resource.</summary>
        public Resource Parent
        {
            get
            {
                return parent_;
            }
        }

        /// <summary>
        /// Creates a task; the structure observers advised for tasks are notified.
        /// </summary>
        /// <param name="name">The task's name.</param>
        /// <param name="type">The task's type, e.g. "CYCLIC", "DEFAULT".</param>
        /// <returns>The new task.</returns>
        public Task Create(string name, string type)
        {
            Task task = Insert(name, type);
            if (task == null)
            {
                throw new COMException("Creating task '" + name + "' was cancelled.");
            }

            return task;
        }

        /// <summary>
        /// Inserts a task, or returns null when an observer cancels.
        /// </summary>
        internal Task Insert(string name, string type)
        {
            Task task = new Task(this);
            task.Set(name, type);
            return Items.Insert(task, AdeObjectType.adeObjectTypeTask) ? task : null;
        }

        private Resource parent_;
    }

    /// <summary>
    /// A task of a resource.
    /// </summary>
    public class Task : _Task, IStoredItem
    {
        internal Task(Tasks parent)
        {
            parent_ = parent;
        }

        /// <summary>The task's name.</summary>
        public string Name
        {
            get
            {
                return name_;
            }
        }

        /// <summary>The task's type, e.g. "CYCLIC", "DEFAULT".</summary>
        public string Type
        {
            get
            {
                return type_;
            }
        }

        /// <summary>The tasks collection that holds this task.</summary>
        public Tasks Parent
        {
            get
            {
                return parent_;
            }
        }

        internal void Set(string name, string type)
        {
            name_ = name;
            type_ = type;
        }

        void IStoredItem.Read(XmlElement element)
        {
            name_ = ProjectFile.Text(element, "name");
            type_ = ProjectFile.Text(element, "type");
        }

        void IStoredItem.Write(XmlElement parent)
        {
            XmlElement element = ProjectFile.Append(parent, "Task");
            element.SetAttribute("name", name_);
            element.SetAttribute("type", type_);
        }

        private Tasks parent_;
        private string name_;
        private string type_;
    }

    #endregion

    #region IO groups

    /// <summary>
    /// The IO groups of a resource.
    /// </summary>
    public class IoGroups : IndexedCollection<IoGroup>
    {
        internal IoGroups(Resource parent)
            : base(parent.Project)
        {
            parent_ = parent;
        }

        /// <summary>The IO group at a 1-based position (property-getter form of <see cref="Item(int)"/>).</summary>
        /// <param name="index">The position.</param>
        /// <returns>The IO group.</returns>
        public IoGroup get_Item(int index)
        {
            return Items.At(index);
        }

        /// <summary>
        /// Creates an IO group; the structure observers advised for its access type are notified.
        /// </summary>
        /// <param name="name">The group's name.</param>
        /// <param name="accessType">Input or output.</param>
        /// <param name="length">Length in bytes.</param>
        /// <param name="driverName">The IO driver.</param>
        /// <param name="driverParameters">Driver parameters (not kept).</param>
        /// <param name="taskName">The task that updates the group, or "" for the background.</param>
        /// <param name="startAddress">First byte address, or a negative number for the next free address of that access type.</param>
        /// <param name="comment">The group's comment.</param>
        /// <param name="dataType">The data type.</param>
        /// <param name="parameter1">Driver parameter 1.</param>
        /// <param name="parameter2">Driver parameter 2.</param>
        /// <param name="parameter3">Driver parameter 3.</param>
        /// <param name="parameter4">Driver parameter 4.</param>
        /// <returns>The new IO group.</returns>
        public IoGroup Create(string name, AdeIoGroupAccessType accessType, int length, string driverName, object driverParameters,
                              string taskName, int startAddress, string comment, AdeIoGroupDataType dataType,
                              int parameter1, int parameter2, int parameter3, int parameter4)
        {
            parent_.Project.Refresh();
            if (startAddress < 0)
            {
                startAddress = 0;
                foreach (IoGroup group in Items.Items)
                {
                    if (group.AccessType == accessType)
                    {
                        startAddress = Math.Max(startAddress, group.StartAddress + group.Length);
                    }
                }
            }

            IoGroup ioGroup = new IoGroup(this);
            ioGroup.Set(name, accessType, length, driverName, taskName, startAddress, comment, dataType,
                        new int[] { parameter1, parameter2, parameter3, parameter4 });
            if (!Items.Insert(ioGroup, ioGroup.ObjectType))
            {
                throw new COMException("Creating IO group '" + name + "' was cancelled.");
            }

            return ioGroup;
        }

        internal Project Project
        {
            get
            {
                return parent_.Project;
            }
        }

        private Resource parent_;
    }

    /// <summary>
    /// An IO group: a block of %I or %Q bytes that a driver updates in a task.
    /// </summary>
    public class IoGroup : IStoredItem
    {
        internal IoGroup(IoGroups parent)
        {
            parent_ = parent;
        }

        /// <summary>The group's name.</summary>
        public string Name
        {
            get
            {
                return name_;
            }
        }

        /// <summary>The group's comment.</summary>
        public string Comment
        {
            get
            {
                return comment_;
            }
        }

        /// <summary>Length in bytes.</summary>
        public int Length
        {
            get
            {
                return length_;
            }
        }

        /// <summary>First byte address.</summary>
        public int StartAddress
        {
            get
            {
                return startAddress_;
            }
        }

        /// <summary>The task that updates the group ("" for the background); setting it writes the project file.</summary>
        public string TaskName
        {
            get
            {
                return taskName_;
            }
            set
            {
                parent_.Project.Refresh();
                taskName_ = value ?? "";
                parent_.Project.Changed();
            }
        }

        /// <summary>
        /// Deletes the group; the structure observers advised for its access type are notified.
        /// </summary>
        public void Delete()
        {
            parent_.Project.Refresh();
            if (!parent_.Items.Delete(this, ObjectType))
            {
                throw new COMException("Deleting IO group '" + name_ + "' was cancelled.");
            }
        }

        internal AdeIoGroupAccessType AccessType
        {
            get
            {
                return accessType_;
            }
        }

        internal AdeObjectType ObjectType
        {
            get
            {
                return accessType_ == AdeIoGroupAccessType.adeIgatInput
                    ? AdeObjectType.adeObjectTypeIoGroupInput
                    : AdeObjectType.adeObjectTypeIoGroupOutput;
            }
        }

        internal void Set(string name, AdeIoGroupAccessType accessType, int length, string driverName, string taskName,
                          int startAddress, string comment, AdeIoGroupDataType dataType, int[] parameters)
        {
            name_ = name;
            accessType_ = accessType;
            length_ = length;
            driverName_ = driverName ?? "";
            taskName_ = taskName ?? "";
            startAddress_ = startAddress;
            comment_ = comment ?? "";
            dataType_ = dataType;
            parameters_ = parameters;
        }

        void IStoredItem.Read(XmlElement element)
        {
            int[] parameters = new int[4];
            for (int i = 0; i < parameters.Length; i++)
            {
                parameters[i] = ProjectFile.Number(element, "parameter" + (i + 1));
            }

            Set(ProjectFile.Text(element, "name"),
                ProjectFile.Enum<AdeIoGroupAccessType>(element, "accessType"),
                ProjectFile.Number(element, "length"),
                ProjectFile.Text(element, "driver"),
                ProjectFile.Text(element, "task"),
                ProjectFile.Number(element, "startAddress"),
                ProjectFile.Text(element, "comment"),
                ProjectFile.Enum<AdeIoGroupDataType>(element, "dataType"),
                parameters);
        }

        void IStoredItem.Write(XmlElement parent)
        {
            XmlElement element = ProjectFile.Append(parent, "IoGroup");
            element.SetAttribute("name", name_);
            element.SetAttribute("accessType", accessType_.ToString());
            element.SetAttribute("length", length_.ToString());
            element.SetAttribute("driver", driverName_);
            element.SetAttribute("task", taskName_);
            element.SetAttribute("startAddress", startAddress_.ToString());
            element.SetAttribute("comment", comment_);
            element.SetAttribute("dataType", dataType_.ToString());
            for (int i = 0; i < parameters_.Length; i++)
            {
                element.SetAttribute("parameter" + (i + 1), parameters_[i].ToString());
            }
        }

        private IoGroups parent_;
        private string name_;
        private AdeIoGroupAccessType accessType_;
        private int length_;
        private string driverName_;
        private string taskName_;
        private int startAddress_;
        private string comment_;
        private AdeIoGroupDataType dataType_;
        private int[] parameters_;
    }

    #endregion

    #region Variables

    /// <summary>
    /// The variable groups of a resource.
    /// </summary>
    public class VariableGroups : NamedCollection<VariableGroup>
    {
        internal VariableGroups(Resource parent)
            : base(parent.Project)
        {
            parent_ = parent;
        }

        /// <summary>
        /// Creates an empty variable group; the structure observers advised for variable groups are notified.
        /// </summary>
        /// <param name="name">The group's name.</param>
        /// <returns>The new group.</returns>
        public VariableGroup Create(string name)
        {
            parent_.Project.Refresh();
            VariableGroup group = new VariableGroup(this);
            group.SetName(name);
            if (!Items.Insert(group, AdeObjectType.adeObjectTypeVariableGroup))
            {
                throw new COMException("Creating variable group '" + name + "' was cancelled.");
            }

            return group;
        }

        internal Resource Parent
        {
            get
            {
                return parent_;
            }
        }

        private Resource parent_;
    }

    /// <summary>
    /// A variable group (a worksheet of global variables).
    /// </summary>
    public class VariableGroup : IStoredItem
    {
        internal VariableGroup(VariableGroups parent)
        {
            parent_ = parent;
            items_ = new ItemList<Variable>(parent.Parent.Project);
            variables_ = new Variables(parent.Parent, this);
        }

        /// <summary>The group's name; setting it renames the group and writes the project file.</summary>
        public string Name
        {
            get
            {
                return name_;
            }
            set
            {
                Project.Refresh();
                name_ = value;
                Project.Changed();
            }
        }

        /// <summary>The group's variables.</summary>
        public Variables Variables
        {
            get
            {
                return variables_;
            }
        }

        /// <summary>
        /// Deletes the group and its variables; the structure observers advised for variable groups are notified.
        /// </summary>
        public void Delete()
        {
            Project.Refresh();
            if (!parent_.Items.Delete(this, AdeObjectType.adeObjectTypeVariableGroup))
            {
                throw new COMException("Deleting variable group '" + name_ + "' was cancelled.");
            }
        }

        internal Project Project
        {
            get
            {
                return parent_.Parent.Project;
            }
        }

        internal ItemList<Variable> Items
        {
            get
            {
                return items_;
            }
        }

        internal void SetName(string name)
        {
            name_ = name;
        }

        void IStoredItem.Read(XmlElement element)
        {
            name_ = ProjectFile.Text(element, "name");
            items_.Merge(ProjectFile.Children(element, "Variable"), "name", () => new Variable(this));
        }

        void IStoredItem.Write(XmlElement parent)
        {
            XmlElement element = ProjectFile.Append(parent, "VariableGroup");
            element.SetAttribute("name", name_);
            items_.Write(element);
        }

        private VariableGroups parent_;
        private string name_;
        private ItemList<Variable> items_;
        private Variables variables_;
    }

    /// <summary>
    /// Variables: either those of one variable group, or (from <see cref="Resource.Variables"/>) all of a resource.
    /// </summary>
    public class Variables : IEnumerable<Variable>
    {
        internal Variables(Resource resource, VariableGroup group)
        {
            resource_ = resource;
            group_ = group;
        }

        /// <summary>The variable groups of the resource.</summary>
        public VariableGroups Groups
        {
            get
            {
                return resource_.VariableGroups;
            }
        }

        /// <summary>The number of variables.</summary>
        public int Count
        {
            get
            {
                return Snapshot().Count;
            }
        }

        /// <summary>The variable at a 1-based position.</summary>
        /// <param name="index">The position.</param>
        /// <returns>The variable.</returns>
        public Variable get_Item(int index)
        {
            List<Variable> variables = Snapshot();
            if (index < 1 || index > variables.Count)
            {
                throw new ArgumentOutOfRangeException("index", index, "No variable at this position (positions start at 1).");
            }

            return variables[index - 1];
        }

        /// <summary>The variable with a name.</summary>
        /// <param name="name">The name.</param>
        /// <returns>The variable.</returns>
        public Variable Item(string name)
        {
            foreach (Variable variable in Snapshot())
            {
                if (string.Equals(variable.Name, name, StringComparison.OrdinalIgnoreCase))
                {
                    return variable;
                }
            }

            throw new ArgumentException("No variable named '" + name + "'.", "name");
        }

        /// <summary>
        /// Creates a variable in this group (only a group's Variables can create).
        /// </summary>
        /// <param name="name">The variable's name.</param>
        /// <param name="type">The IEC type, e.g. "BOOL".</param>
        /// <param name="blockType">The declaration block.</param>
        /// <param name="comment">The comment.</param>
        /// <param name="initValue">The initial value, or null.</param>
        /// <param name="iecAddress">The IEC address, e.g. "%IX0.0", or null.</param>
        /// <param name="retain">Whether the variable is retentive.</param>
        /// <returns>The new variable.</returns>
        public Variable Create(string name, string type, AdeVariableBlockType blockType, string comment, string initValue,
                               string iecAddress, bool retain)
        {
            if (group_ == null)
            {
                throw new COMException("Variables are created in a variable group: Groups.Item(name).Variables.Create(...).");
            }

            group_.Project.Refresh();
            Variable variable = new Variable(group_);
            variable.Set(name, type, blockType, comment, initValue, iecAddress, retain);
            group_.Items.Add(variable);
            return variable;
        }

        /// <summary>Enumerates the variables.</summary>
        /// <returns>An enumerator over a snapshot.</returns>
        public IEnumerator<Variable> GetEnumerator()
        {
            return Snapshot().GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        private List<Variable> Snapshot()
        {
            resource_.Project.Refresh();
            List<Variable> variables = new List<Variable>();
            if (group_ != null)
            {
                variables.AddRange(group_.Items.Items);
            }
            else
            {
                foreach (VariableGroup group in resource_.VariableGroups.Items.Items)
                {
                    variables.AddRange(group.Items.Items);
                }
            }

            return variables;
        }

        private Resource resource_;
        private VariableGroup group_;
    }

    /// <summary>
    /// A global variable.
    /// </summary>
    public class Variable : IStoredItem
    {
        internal Variable(VariableGroup group)
        {
            group_ = group;
        }

        /// <summary>The variable's name.</summary>
        public string Name
        {
            get
            {
                return name_;
            }
        }

        /// <summary>The variable group that holds the variable.</summary>
        public VariableGroup Group
        {
            get
            {
                return group_;
            }
        }

        /// <summary>The IEC address, e.g. "%IX0.0"; setting it writes the project file.</summary>
        public string IecAddress
        {
            get
            {
                return iecAddress_;
            }
            set
            {
                group_.Project.Refresh();
                iecAddress_ = value ?? "";
                group_.Project.Changed();
            }
        }

        /// <summary>Deletes the variable.</summary>
        public void Delete()
        {
            group_.Project.Refresh();
            group_.Items.Remove(this);
        }

        internal void Set(string name, string type, AdeVariableBlockType blockType, string comment, string initValue,
                          string iecAddress, bool retain)
        {
            name_ = name;
            type_ = type ?? "";
            blockType_ = blockType;
            comment_ = comment ?? "";
            initValue_ = initValue ?? "";
            iecAddress_ = iecAddress ?? "";
            retain_ = retain;
        }

        void IStoredItem.Read(XmlElement element)
        {
            Set(ProjectFile.Text(element, "name"),
                ProjectFile.Text(element, "type"),
                ProjectFile.Enum<AdeVariableBlockType>(element, "blockType"),
                ProjectFile.Text(element, "comment"),
                ProjectFile.Text(element, "initValue"),
                ProjectFile.Text(element, "address"),
                ProjectFile.Text(element, "retain") == "true");
        }

        void IStoredItem.Write(XmlElement parent)
        {
            XmlElement element = ProjectFile.Append(parent, "Variable");
            element.SetAttribute("name", name_);
            element.SetAttribute("type", type_);
            element.SetAttribute("blockType", blockType_.ToString());
            element.SetAttribute("comment", comment_);
            element.SetAttribute("initValue", initValue_);
            element.SetAttribute("address", iecAddress_);
            element.SetAttribute("retain", retain_ ? "true" : "false");
        }

        private VariableGroup group_;
        private string name_;
        private string type_;
        private AdeVariableBlockType blockType_;
        private string comment_;
        private string initValue_;
        private string iecAddress_;
        private bool retain_;
    }

    #endregion

    #region Libraries

    /// <summary>
    /// The libraries that a project uses.
    /// </summary>
    public class Libraries : ItemCollection<Library>
    {
        internal Libraries(Project project)
            : base(project)
        {
        }
    }

    /// <summary>
    /// A library that a project uses.
    /// </summary>
    public class Library : IStoredItem
    {
        internal Library(Project project)
        {
            project_ = project;
        }

        /// <summary>The library's full name (as the project file gives it).</summary>
        public string FullName
        {
            get
            {
                return fullName_;
            }
        }

        /// <summary>The library's folder; a relative folder in the project file is taken from the project folder.</summary>
        public string Path
        {
            get
            {
                return System.IO.Path.Combine(project_.FullName, path_);
            }
        }

        string IStoredItem.Name
        {
            get
            {
                return fullName_;
            }
        }

        void IStoredItem.Read(XmlElement element)
        {
            fullName_ = ProjectFile.Text(element, "fullName");
            path_ = ProjectFile.Text(element, "path");
        }

        void IStoredItem.Write(XmlElement parent)
        {
            XmlElement element = ProjectFile.Append(parent, "Library");
            element.SetAttribute("fullName", fullName_);
            element.SetAttribute("path", path_);
        }

        private Project project_;
        private string fullName_;
        private string path_;
    }

    #endregion

    #region Helpers

    /// <summary>
    /// What every collection of the project model shows: the number of its items and an enumeration over
    /// a snapshot. The items are an <see cref="ItemList{T}"/>, which takes in the project file first.
    /// </summary>
    /// <typeparam name="T">The item type.</typeparam>
    public abstract class ItemCollection<T> : IEnumerable<T> where T : class, IStoredItem
    {
        internal ItemCollection(Project project)
        {
            items_ = new ItemList<T>(project);
        }

        /// <summary>The number of items.</summary>
        public int Count
        {
            get
            {
                return items_.Count;
            }
        }

        /// <summary>Enumerates the items.</summary>
        /// <returns>An enumerator over a snapshot.</returns>
        public IEnumerator<T> GetEnumerator()
        {
            return items_.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        internal ItemList<T> Items
        {
            get
            {
                return items_;
            }
        }

        private ItemList<T> items_;
    }

    /// <summary>
    /// A collection whose items are also found by their 1-based position.
    /// </summary>
    /// <typeparam name="T">The item type.</typeparam>
    public abstract class IndexedCollection<T> : ItemCollection<T> where T : class, IStoredItem
    {
        internal IndexedCollection(Project project)
            : base(project)
        {
        }

        /// <summary>The item at a 1-based position.</summary>
        /// <param name="index">The position.</param>
        /// <returns>The item.</returns>
        public T Item(int index)
        {
            return Items.At(index);
        }
    }

    /// <summary>
    /// A collection whose items are also found by their 1-based position or by name.
    /// </summary>
    /// <typeparam name="T">The item type.</typeparam>
    public abstract class NamedCollection<T> : IndexedCollection<T> where T : class, IStoredItem
    {
        internal NamedCollection(Project project)
            : base(project)
        {
        }

        /// <summary>The item with a name.</summary>
        /// <param name="name">The name.</param>
        /// <returns>The item.</returns>
        public T Item(string name)
        {
            return Items.Named(name);
        }
    }

    /// <summary>
    /// An object that the project file stores, known by its name (public only because the collections'
    /// base classes name it as a constraint; its members are implemented explicitly or are the items' own).
    /// </summary>
    public interface IStoredItem
    {
        /// <summary>The key by which a reload finds the object again.</summary>
        string Name { get; }

        /// <summary>Takes the object's values (and its children) from its element.</summary>
        void Read(XmlElement element);

        /// <summary>Appends the object's element to a parent element.</summary>
        void Write(XmlElement parent);
    }

    /// <summary>
    /// The items of a collection, with 1-based and by-name access, reload and notification.
    /// </summary>
    internal sealed class ItemList<T> where T : class, IStoredItem
    {
        internal ItemList(Project project)
        {
            project_ = project;
            items_ = new List<T>();
        }

        /// <summary>The items, without a reload.</summary>
        internal List<T> Items
        {
            get
            {
                return items_;
            }
        }

        internal int Count
        {
            get
            {
                project_.Refresh();
                return items_.Count;
            }
        }

        internal T At(int index)
        {
            project_.Refresh();
            if (index < 1 || index > items_.Count)
            {
                throw new ArgumentOutOfRangeException("index", index, "No item at this position (positions start at 1).");
            }

            return items_[index - 1];
        }

        internal T Named(string name)
        {
            project_.Refresh();
            T item = Find(items_, name);
            if (item == null)
            {
                throw new ArgumentException("No item named '" + name + "'.", "name");
            }

            return item;
        }

        internal IEnumerator<T> GetEnumerator()
        {
            project_.Refresh();
            return new List<T>(items_).GetEnumerator();
        }

        /// <summary>
        /// Inserts an item: BeforeInsert (may cancel), add, write, AfterInsert. False when cancelled.
        /// </summary>
        internal bool Insert(T item, AdeObjectType objectType)
        {
            CheckName(item.Name);
            Application application = project_.Application;
            if (application.NotifyBeforeInsert(objectType, item))
            {
                return false;
            }

            items_.Add(item);
            project_.Changed();
            application.NotifyAfterInsert(objectType, item);
            return true;
        }

        /// <summary>
        /// Deletes an item: BeforeDelete (may cancel), remove, write, AfterDelete. False when cancelled.
        /// </summary>
        internal bool Delete(T item, AdeObjectType objectType)
        {
            CheckPresent(item);
            Application application = project_.Application;
            if (application.NotifyBeforeDelete(objectType, item))
            {
                return false;
            }

            items_.Remove(item);
            project_.Changed();
            application.NotifyAfterDelete(objectType, item);
            return true;
        }

        /// <summary>
        /// Adds an item without notification, and writes.
        /// </summary>
        internal void Add(T item)
        {
            CheckName(item.Name);
            items_.Add(item);
            project_.Changed();
        }

        /// <summary>
        /// Removes an item without notification, and writes.
        /// </summary>
        internal void Remove(T item)
        {
            CheckPresent(item);
            items_.Remove(item);
            project_.Changed();
        }

        /// <summary>
        /// Makes the items those of the elements, keeping the objects whose key is still there.
        /// </summary>
        internal void Merge(IEnumerable<XmlElement> elements, string keyAttribute, Func<T> create)
        {
            List<T> old = new List<T>(items_);
            List<T> merged = new List<T>();
            foreach (XmlElement element in elements)
            {
                T item = Find(old, ProjectFile.Text(element, keyAttribute));
                if (item != null)
                {
                    old.Remove(item);
                }
                else
                {
                    item = create();
                }

                item.Read(element);
                merged.Add(item);
            }

            items_ = merged;
        }

        internal void Write(XmlElement parent)
        {
            foreach (T item in items_)
            {
                item.Write(parent);
            }
        }

        private void CheckName(string name)
        {
            if (string.IsNullOrEmpty(name))
            {
                throw new COMException("An object needs a name.");
            }

            if (Find(items_, name) != null)
            {
                throw new COMException("An object named '" + name + "' already exists.");
            }
        }

        private void CheckPresent(T item)
        {
            if (!items_.Contains(item))
            {
                throw new COMException("The object '" + item.Name + "' no longer exists.");
            }
        }

        private static T Find(List<T> items, string name)
        {
            foreach (T item in items)
            {
                if (string.Equals(item.Name, name, StringComparison.OrdinalIgnoreCase))
                {
                    return item;
                }
            }

            return null;
        }

        private Project project_;
        private List<T> items_;
    }

    #endregion
}
