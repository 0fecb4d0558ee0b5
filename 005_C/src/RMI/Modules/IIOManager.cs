namespace Ixbeza.IEC61131.RMI.Modules
{
/// <summary>
/// One descriptor is returned per I/O point on the controller.
/// </summary>
public interface IIOManager {
  /// <summary>
  /// Get a list of IOs located on the controller
  /// </summary>
  /// <return>List of IODescriptors that each describe an I/O on the controller</return>
  IODescriptor[] GetIOList();
}
}
