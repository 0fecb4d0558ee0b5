namespace Ixbeza.IEC61131.RMI.Modules
{
/// DriveParam interface.
public interface IDriveParam {

/// <summary>
  /// Applies the default drive parameters to a drive. Default Drive Parameters are defined in the controller installation guide.
  /// </summary>
  /// <param name="axis">Name of the axis with the drive we want to change the parameters</param>
  /// <param name="permanent">Save to permanent memory (Note: If multiple axes are specified then a true parameter means save all parameters to permanent memory.)</param>
  void ApplyDefaultParams(string axis, bool permanent);

/// <summary>
  /// Verifies whether the drive parameters match the controller default. Default Drive Parameters are defined in the controller installation guide.
  /// </summary>
  /// <param name="axis">Name of the axis with the drive to be verified against the controller default.</param>
  /// <return> True if the drive parameters that match the controller default, else false.</return>
  bool VerifyDefaultParams(string axis);

/// <summary>
  /// Apply the drive parameter file to the drive.
  /// </summary>
  /// <param name="axis">Name of the axis with the drive we want to change the parameters</param>
  /// <param name="paramFileName">Name of the parameter file.</param>
  /// <param name="permanent">Save to permanent memory. </param>
  void ApplyParamFile(string axis, string paramFileName, bool permanent);

/// <summary>
  /// Verify the drive has the parameters listed in the drive parameter file.
  /// </summary>
  /// <param name="axis">Name of the axis with the drive we want to change the parameters</param>
  /// <param name="paramFileName">Name of the parameter file.</param>
 /// <return>True if the drive parameters match the controller default, else false.</return>
  bool VerifyParamFile(string axis, string paramFileName);

/// <summary>
  /// Create a parameter file based on the present drive parameter values.
  /// </summary>
  /// <param name="axis">Name of the axis with the drive we want to change the parameters</param>
  /// <param name="paramFileName">Name of the parameter file.</param>
  void CreateCurrentParamFile(string axis, string paramFileName);

/// <summary>
  /// Create a parameter file based on the present drive parameter values.
  /// </summary>
  /// <param name="axis">Name of the axis with the drive we want to change the parameters</param>
  /// <param name="paramFileName">Name of the parameter file.</param>
  void CreateCurrentParamFiles(string[] axis, string[] paramFileName);

/// <summary>
  /// Apply the drive parameter file to the drive.
  /// Please check individual device manual for the list of supported devices
  /// </summary>
  /// <param name="axis">Name of the axis with the drive we want to change the parameters</param>
  /// <param name="paramFileName">Name of the parameter file.</param>
  /// <param name="permanent">Save to permanent memory, (Note: If multiple axes are specified then a true parameter means save all parameters to permanent memory.) </param>
  void ApplyParamFiles(string[] axis, string[] paramFileName, bool permanent);

/// <summary>
  /// Verify the drive has the parameters listed in the drive parameter file.
  /// Please check individual device manual for the list of supported devices
  /// </summary>
  /// <param name="axisString">Name of the axis with the drive we want to change the parameters</param>
  /// <param name="paramFileNameString">Name of the parameter file.</param>
  /// <return>Test on drive parameter against parameter file.</return>
  bool[] VerifyParamFiles(string[] axis, string[] paramFileName);

}
}
