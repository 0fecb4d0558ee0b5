using System;
using Ixbeza.IEC61131.RMI.Util;

namespace Ixbeza.IEC61131.RMI.Modules
{
/// Analog input interface.
public interface IAnalogInput {
  /// <summary>
  /// Reads the value of an analog input
  /// </summary>
  /// <param name="id">Analog Input Id</param>
  /// <return>Value of the analog input</return>
  double ReadAnalogInput(UInt64 id);

  /// <summary>
  /// Adds a handler for callbacks when the analog input changes.
  /// </summary>
  /// <param name="handler">Function to call when analog input changes.</param>
  /// <param name="id">Analog Input ID</param>
  void AddAnalogInputEventHandler(Subscriber<AnalogInputEvent>.EventOccurred handler, UInt64 id);

  /// <summary>
  /// Removes a handler for callbacks when the analog input changes.
  /// </summary>
  /// <param name="handler">Function to call when analog input changes.</param>
  /// <param name="id">Analog Input ID</param>
  void RemoveAnalogInputEventHandler(Subscriber<AnalogInputEvent>.EventOccurred handler, UInt64 id);
}
}
