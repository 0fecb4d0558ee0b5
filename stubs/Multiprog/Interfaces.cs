// Stand-in for MULTIPROG's automation interop (ADELib), not MULTIPROG itself.
// The interfaces that add-ins implement (observers, add-in, framework extension) and the
// "_Xxx" dispatch interfaces that the code casts the coclasses to. Each holds only the members
// that the code implements or calls through it.
using System;
using System.Collections;

namespace ADELib
{
    #region Interfaces that add-ins implement

    /// <summary>
    /// An add-in that the IDE loads.
    /// </summary>
    public interface IAdeAddIn
    {
        /// <summary>The add-in is connected to the IDE.</summary>
        /// <param name="Application">The IDE's Application object.</param>
        /// <param name="ConnectMode">How the add-in is connected.</param>
        /// <param name="AddInInst">The add-in's own registration object.</param>
        /// <param name="Custom">Host-specific data.</param>
        void OnConnection(object Application, AdeConnectMode ConnectMode, object AddInInst, ref Array Custom);

        /// <summary>The add-in is disconnected.</summary>
        /// <param name="RemoveMode">Why it is disconnected.</param>
        /// <param name="Custom">Host-specific data.</param>
        void OnDisconnection(AdeDisconnectMode RemoveMode, ref Array Custom);

        /// <summary>The set of loaded add-ins changed.</summary>
        /// <param name="Custom">Host-specific data.</param>
        void OnAddInsUpdate(ref Array Custom);

        /// <summary>The IDE has finished starting.</summary>
        /// <param name="Custom">Host-specific data.</param>
        void OnStartupComplete(ref Array Custom);

        /// <summary>The IDE begins to shut down.</summary>
        /// <param name="Custom">Host-specific data.</param>
        void OnBeginShutdown(ref Array Custom);
    }

    /// <summary>
    /// Is told when a project is opened or closed.
    /// </summary>
    public interface IAdeProjectObserver
    {
        /// <summary>A project has been closed.</summary>
        /// <param name="Name">The project's name.</param>
        void AfterProjectClose(string Name);

        /// <summary>A project has been opened.</summary>
        /// <param name="Name">The project's name.</param>
        void AfterProjectOpen(string Name);

        /// <summary>A project is about to be closed.</summary>
        /// <param name="Name">The project's name.</param>
        /// <param name="Cancel">Set to true to keep the project open.</param>
        void BeforeProjectClose(string Name, ref bool Cancel);

        /// <summary>A project is about to be opened.</summary>
        /// <param name="Name">The project's name.</param>
        /// <param name="Cancel">Set to true to stop the open.</param>
        void BeforeProjectOpen(string Name, ref bool Cancel);
    }

    /// <summary>
    /// Is told when (part of) the project is saved.
    /// </summary>
    public interface IAdeSaveObserver
    {
        /// <summary>A subtree of the project is saved.</summary>
        /// <param name="Object">The saved object.</param>
        /// <param name="ObjectType">Its type.</param>
        /// <param name="ConfirmSave">Whether the user is asked.</param>
        /// <param name="Saved">Starts true; an observer clears it to report that its part was not saved.</param>
        void OnSaveSubtree(object Object, AdeObjectType ObjectType, AdeConfirmRule ConfirmSave, ref bool Saved);
    }

    /// <summary>
    /// Is told when objects of the advised types are inserted, changed or deleted.
    /// </summary>
    public interface IAdeProjectStructureObserver
    {
        /// <summary>An object is about to change.</summary>
        /// <param name="objectType">The object's type.</param>
        /// <param name="oldObject">The object as it is.</param>
        /// <param name="newObject">The object as it will be.</param>
        /// <param name="cancel">Set to true to stop the change.</param>
        void BeforeChange(AdeObjectType objectType, object oldObject, object newObject, ref bool cancel);

        /// <summary>An object has changed.</summary>
        /// <param name="objectType">The object's type.</param>
        /// <param name="newObject">The changed object.</param>
        void AfterChange(AdeObjectType objectType, object newObject);

        /// <summary>An object is about to be deleted.</summary>
        /// <param name="objectType">The object's type.</param>
        /// <param name="deleteObject">The object.</param>
        /// <param name="cancel">Set to true to stop the delete.</param>
        void BeforeDelete(AdeObjectType objectType, object deleteObject, ref bool cancel);

        /// <summary>An object has been deleted.</summary>
        /// <param name="objectType">The object's type.</param>
        /// <param name="deleteObject">The deleted object.</param>
        void AfterDelete(AdeObjectType objectType, object deleteObject);

        /// <summary>An object is about to be inserted.</summary>
        /// <param name="objectType">The object's type.</param>
        /// <param name="insertObject">The new object (its Parent is already set).</param>
        /// <param name="cancel">Set to true to stop the insert.</param>
        void BeforeInsert(AdeObjectType objectType, object insertObject, ref bool cancel);

        /// <summary>An object has been inserted.</summary>
        /// <param name="objectType">The object's type.</param>
        /// <param name="insertObject">The inserted object.</param>
        void AfterInsert(AdeObjectType objectType, object insertObject);
    }

    /// <summary>
    /// Is told before an upload or download.
    /// </summary>
    public interface IAdeUpDownloadObserver
    {
        /// <summary>A load is about to start.</summary>
        /// <param name="Direction">Upload or download.</param>
        /// <param name="DownloadType">What is loaded.</param>
        /// <param name="NewObject">The resource that is loaded.</param>
        /// <param name="Cancel">Set to true to stop the load.</param>
        void BeforeLoad(AdeLoadDirection Direction, AdeUpDownloadType DownloadType, object NewObject, ref bool Cancel);
    }

    /// <summary>
    /// Executes the commands of a framework extension.
    /// </summary>
    public interface IAdeCommandTarget
    {
        /// <summary>Executes a command.</summary>
        /// <param name="CommandId">The command.</param>
        void Execute(int CommandId);

        /// <summary>The tooltip of a command.</summary>
        /// <param name="CommandId">The command.</param>
        /// <returns>The text.</returns>
        string GetDescription(int CommandId);

        /// <summary>The menu set that the extension extends.</summary>
        /// <returns>An <see cref="AdeMenuSet"/> value.</returns>
        int GetMenuSet();

        /// <summary>The status of a command.</summary>
        /// <param name="CommandId">The command.</param>
        /// <returns>An <see cref="AdeStatus"/> value.</returns>
        int GetStatus(int CommandId);
    }

    /// <summary>
    /// Describes the commands, menus and toolbars of a framework extension.
    /// </summary>
    public interface IAdeExternalResources2
    {
        /// <summary>The command ids (int).</summary>
        /// <returns>The ids.</returns>
        Array GetCommandIDs();

        /// <summary>The control ids (string).</summary>
        /// <returns>The ids.</returns>
        Array GetControlIDs();

        /// <summary>The menus (<see cref="AdeMenuExtension"/>).</summary>
        /// <returns>The menus.</returns>
        Array GetMenus();

        /// <summary>The toolbars (<see cref="AdeToolbarItem"/>) and their bitmaps.</summary>
        /// <param name="bitmaps">Receives the bitmaps (<see cref="AdeToolbarBitmap2"/>).</param>
        /// <returns>The toolbars.</returns>
        Array GetToolbars(ref Array bitmaps);
    }

    #endregion

    #region Dispatch interfaces of the coclasses

    /// <summary>
    /// Dispatch interface of <see cref="Application"/>.
    /// </summary>
    public interface _Application
    {
        /// <summary>The open project, or null.</summary>
        Project ActiveProject { get; }

        /// <summary>The IDE's installation folder.</summary>
        string Path { get; }
    }

    /// <summary>
    /// Dispatch interface of <see cref="Project"/>.
    /// </summary>
    public interface _Project
    {
        /// <summary>The project's hardware tree.</summary>
        Hardware Hardware { get; }
    }

    /// <summary>
    /// Dispatch interface of <see cref="Hardware"/>.
    /// </summary>
    public interface _Hardware
    {
        /// <summary>The configurations.</summary>
        Configurations Configurations { get; }
    }

    /// <summary>
    /// Dispatch interface of <see cref="Configurations"/>.
    /// </summary>
    public interface _Configurations
    {
        /// <summary>The configuration at a 1-based position.</summary>
        /// <param name="index">The position.</param>
        /// <returns>The configuration.</returns>
        Configuration Item(int index);
    }

    /// <summary>
    /// Dispatch interface of <see cref="Configuration"/>.
    /// </summary>
    public interface _Configuration
    {
        /// <summary>The PLC type.</summary>
        string PlcType { get; set; }

        /// <summary>The resources.</summary>
        Resources Resources { get; }
    }

    /// <summary>
    /// Dispatch interface of <see cref="Resources"/>.
    /// </summary>
    public interface _Resources
    {
        /// <summary>The owning configuration.</summary>
        Configuration Parent { get; }

        /// <summary>The resource at a 1-based position.</summary>
        /// <param name="index">The position.</param>
        /// <returns>The resource.</returns>
        Resource Item(int index);
    }

    /// <summary>
    /// Dispatch interface of <see cref="Resource"/>.
    /// </summary>
    public interface _Resource
    {
        /// <summary>The processor type.</summary>
        string ProcessorType { get; set; }

        /// <summary>The tasks.</summary>
        Tasks Tasks { get; }
    }

    /// <summary>
    /// Dispatch interface of <see cref="Tasks"/>.
    /// </summary>
    public interface _Tasks : IEnumerable
    {
        /// <summary>The number of tasks.</summary>
        int Count { get; }

        /// <summary>The task at a 1-based position.</summary>
        /// <param name="index">The position.</param>
        /// <returns>The task.</returns>
        Task Item(int index);
    }

    /// <summary>
    /// Dispatch interface of <see cref="Task"/>.
    /// </summary>
    public interface _Task
    {
        /// <summary>The task's name.</summary>
        string Name { get; }

        /// <summary>The task's type, e.g. "CYCLIC".</summary>
        string Type { get; }
    }

    #endregion
}
