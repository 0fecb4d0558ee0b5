using System;

namespace Ixbeza.IEC61131.RMI.Modules
{
/// ConfigurationUtility interface.
public interface IConfigUtility  {
  /// <summary>
  /// Read a file from the controller file system
  /// </summary>
  /// <param name="fileName">Filename to read</param>
  /// <param name="dir">Absolute directory path to the file on the controller</param>
  /// <return>String of XML file</return>
  string ReadFile(string fileName, string directory);

  /// <summary>
  /// Download a file from the controller and save it to the client computer
  /// </summary>
  /// <param name="filePath">Filepath to the file to upload</param>
  /// <param name="directory">Absolute directory path to the file on the controller</param>
  /// <return>Return directory containing the uploaded file</return>
  string UploadFile(string filePath, string directory);

  /// <summary>
  /// Read a file from user controller file system
  /// </summary>
  /// <param name="fileName">Filename to read</param>
  /// <param name="directory">Absolute directory path to the file on the controller</param>
  /// <return>String of XML file</return>
  string ReadFileFromUserDirectory(string fileName, string directory);


  /// <summary>
  /// Download a file from the controller user directory and save it to the client computer
  /// </summary>
  /// <param name="filePath">Filepath to the file to upload</param>
  /// <param name="directory">Absolute directory path to the file on the controller</param>
  /// <return>Return directory containing the uploaded file</return>
  string UploadFileToUserDirectory(string filePath, string directory);

}
}
