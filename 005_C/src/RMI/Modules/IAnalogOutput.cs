using System;
using Ixbeza.IEC61131.RMI.Util;

namespace Ixbeza.IEC61131.RMI.Modules
{
/// Analog output interface.
public interface IAnalogOutput {
  /// <summary>
  /// Reads the value of an analog output
  /// </summary>
  /// <param name="id">Analog Output Id</param>
  /// <return>Value of the analog output</return>
  double ReadAnalogOutput(UInt64 id);

  /// <summary>
  /// Writes an analog output
  /// </summary>
  /// <param name="id">Analog Output Id</param>
  /// <param name="val">Value to write to the analog output</param>
  void WriteAnalogOutput(UInt64 id, double val);

  /// <summary>
  /// Adds a handler for callbacks when the analog output changes.
  /// </summary>
  /// <param name="handler">Function to call when analog output changes.</param>
  /// <param name="id">Analog Output ID</param>
  void AddAnalogOutputEventHandler(Subscriber<AnalogOutputEvent>.EventOccurred handler, UInt64 id);

  /// <summary>
  /// Removes a handler for callbacks when the analog output changes.
  /// </summary>
  /// <param name="handler">Function to call when analog output changes.</param>
  /// <param name="id">Analog Output ID</param>
  void RemoveAnalogOutputEventHandler(Subscriber<AnalogOutputEvent>.EventOccurred handler, UInt64 id);
}
}
