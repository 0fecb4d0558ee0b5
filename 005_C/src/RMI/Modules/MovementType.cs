namespace Ixbeza.IEC61131.RMI.Modules
{
/// <summary>
/// These members are sent as Int16 ordinals, so their order must not change.
/// </summary>
public enum RotaryType {
  shortest, /// Rotary move will take the short path
  longest, /// Rotary move will take the long path
  positive, /// Rotary move will take the positive path
  negative /// Rotary move will take the negative path
}

public enum LimitType {
  position, /// Position limit settings
  velocity, /// Velocity limit settings
  acceleration, /// acceleration limit settings
  torque /// Torque limit settings
}

/// <summary>
/// Current = 0 and after_reboot = 1, which the IIPSettings target parameter expects.
/// </summary>
public enum Target {
  current, /// Return current information
  after_reboot /// Return information of the next loaded (saved) information
}

public enum UnitConversionType {
  pos, /// position unit conversion setting
  trq /// torque unit conversion setting
}
}
