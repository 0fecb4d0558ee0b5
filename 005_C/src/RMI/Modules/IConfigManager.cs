namespace Ixbeza.IEC61131.RMI.Modules
{
/// ConfigurationManager interface
public interface IConfigManager {
  /// <summary>
  /// Write a file to the controller default file system
  /// </summary>
  /// <param name="fileName">Name of file to be written</param>
  /// <param name="directory">Absolute directory path to save the file</param>
  void WriteFile(string fileName, string directory);

  /// <summary>
  /// Delete a file from the controller file system
  /// </summary>
  /// <param name="fileName">Name of the file to delete</param>
  /// <param name="directory">Absolute directory path to the file</param>
  void DeleteFile(string fileName, string directory);


  /// <summary>
  /// Copy a file from a source to destination directory.
  /// </summary>
  /// <param name="fileName">Name of the file to be copied.</param>
  /// <param name="sourceDir">Source directory.</param>
  /// <param name="destinationDir">Destination Directory</param>
  void CopyFile(string fileName, string sourceDir, string destinationDir);

  /// <summary>
  /// Create a directory on the controller file system
  /// </summary>
  /// <param name="dir">Abosulute directory path to create</param>
  void CreateDir(string directory);

  /// <summary>
  /// Delete a directory from the controller file system
  /// </summary>
  /// <param name="dir">Absolute directory path to delete</param>
  void DeleteDir(string directory);

  /// <summary>
  /// Check if a directory exists
  /// <param name="dir">Absolute directory path to check</param>
  /// <return>True if the directory exists, false otherwise</return>
  /// </summary>
  bool VerifyDir(string directory);

  /// <summary>
  /// Copies a directory to a new location
  /// </summary>
  /// <param name="sourceDir">Source directory.</param>
  /// <param name="destinationDir">Destination directory</param>
  void CopyDir(string sourceDir, string destinationDir);

  /// <summary>
  /// Set the current working directory on the controller file system
  /// </summary>
  /// <param name="dir">Absolute directory path to be set</param>
  void SetCurrentDir(string directory);

  /// <summary>
  /// Get the current working directory on the controller file system
  /// </summary>
  /// <return>Absolute directory path string</return>
  string GetCurrentDir();

  /// <summary>
  /// Get the default session directory on the controller file system
  /// </summary>
  /// <return>Absolute directory path string</return>
  string GetDefaultDir();

}
}
