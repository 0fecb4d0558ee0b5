namespace Ixbeza.IEC61131.RemoteProject
{
    /// <summary>
    /// The names, indices and file directories of a controller resource
    /// in the MULTIPROG project.
    /// </summary>
    public interface IControllerResource
    {
        /// <summary>
        /// Gets the name of the configuration that owns the resource.
        /// </summary>
        string ConfigurationName { get; }

        /// <summary>
        /// Gets the name of the resource.
        /// </summary>
        string ResourceName { get; }

        /// <summary>
        /// Gets the 1-based index of the configuration in the project hardware.
        /// </summary>
        int ConfigurationIndex { get; }

        /// <summary>
        /// Gets the 1-based index of the resource in its configuration.
        /// </summary>
        int ResourceIndex { get; }

        /// <summary>
        /// Gets the location of the ConfigFiles directory.
        /// </summary>
        string ConfigFilesDirectory { get; }

        /// <summary>
        /// Gets the location of the TempFiles directory.
        /// </summary>
        string TempFilesDirectory { get; }

        /// <summary>
        /// Gets the location of the DiscoFiles directory.
        /// </summary>
        string DiscoFilesDirectory { get; }

        /// <summary>
        /// Gets the location of the resource directory.
        /// </summary>
        string ResourceDirectory { get; }

        /// <summary>
        /// Gets the location of the DiscoFiles\StartupFiles directory.
        /// </summary>
        string StartupFilesDirectory { get; }
    }
}
