namespace Ixbeza.IEC61131.RMI.Modules
{
/// ArchiveUtility interface
public interface IArchiveUtility {

  /// <summary>
  /// Create an archive containing controller information.
  /// <param name="filePath">Filepath to save archive</param>
  /// </summary>
  void CreateArchive(string filePath);

  /// <summary>
  /// Install an archive file to the controller.
  /// The datafiles inside the archive will be installed to the appropriate locations on the controller.
  /// This will replace existing configuration files to automatically install the stored configuration.
  /// The controller will reset motion parameters and restart certain software modules as part of the installation.
  /// It will not reboot.
  /// <param name="filePath">Filepath of archive file to install</param>
  /// </summary>
  void InstallArchive(string filePath);

  /// <summary>
  /// Clean the default directory on the logged in user.
  /// </summary>
  /// <param name="userDirectoryPath">Path to the user directory</param>
  void CleanArchiveUserDirectory(string userDirectoryPath);
}
}
