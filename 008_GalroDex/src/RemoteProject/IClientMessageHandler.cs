namespace Ixbeza.IEC61131.RemoteProject
{
    /// <summary>
    /// Callback that the configuration tool hands to the IDE add-in
    /// (IRemoteProjectManager.SetClientMessageHandler) so that the add-in can tell it
    /// about changes made in MULTIPROG.
    /// Across .NET Remoting the implementing object must be a MarshalByRefObject.
    /// </summary>
    public interface IClientMessageHandler
    {
        /// <summary>
        /// Tells the client that the task list of the project has changed.
        /// </summary>
        void SetTaskListChanged();

        /// <summary>
        /// Tells the client that at least one device's task assignment has changed
        /// and the configuration files must be reloaded.
        /// </summary>
        void SetConfigChanged();
    }
}
