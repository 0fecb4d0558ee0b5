using System;
using Ixbeza.IEC61131.RMI.Util;

namespace Ixbeza.IEC61131.RMI.Modules
{
/// Logical Input interface
public interface ILogicalInput {

  /// <summary>
  /// Reads the values of a 32 bit digital input word.
  /// </summary>
  /// <param name="id">Logical Input Id</param>
  /// <return>Value of the logical input</return>
  UInt64 Read(UInt64 id);

  /// <summary>
  /// Adds a handler for callbacks when the logical input changes.
  /// </summary>
  /// <param name="handler">Function to call when logical input changes.</param>
  /// <param name="id">Logical Input Id</param>
  /// <param name="mask">Mask</param>
  void AddInputEventHandler(Subscriber<InputEvent>.EventOccurred handler, UInt64 id, UInt64 mask);

  /// <summary>
  /// Removes a handler for callbacks when the logical input changes.
  /// </summary>
  /// <param name="handler">Function to call when logical input changes.</param>
  /// <param name="id">Logical Input Id</param>
  /// <param name="mask">Mask</param>
  void RemoveInputEventHandler(Subscriber<InputEvent>.EventOccurred handler, UInt64 id, UInt64 mask);
}
}
