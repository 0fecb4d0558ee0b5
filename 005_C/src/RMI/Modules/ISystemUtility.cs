namespace Ixbeza.IEC61131.RMI.Modules
{
/// SystemUtility interface
public interface ISystemUtility {
  
  /// <summary>
  /// Initialize SRAM on the motion control board. This function should only be used to reset the SRAM in specific circumstances. 
  /// </summary>
  void InitializeSRAM(); 
}
}
