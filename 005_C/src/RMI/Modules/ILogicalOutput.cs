using System;
using Ixbeza.IEC61131.RMI.Util;

namespace Ixbeza.IEC61131.RMI.Modules
{
/// Logical Output Interface
public interface ILogicalOutput {

  /// <summary>
  /// Reads the values of a 32 bit digital output word.
  /// </summary>
  /// <param name="id">Logical output Id</param>
  /// <return>Value of the logical output</return>
  UInt64 Read(UInt64 id);

  /// <summary>
  /// Writes to a 32 bit digital output word.
  /// </summary>
  /// <param name="id">Logical output Id</param>
  /// <param name="val">Value to write</param>
  /// <param name="mask">Mask</param>
  void Write(UInt64 id, UInt64 val, UInt64 mask);

  /// <summary>
  /// Adds a handler for callbacks when the logical output changes.
  /// </summary>
  /// <param name="handler">Function to call when logical output changes.</param>
  /// <param name="id">Logical output Id</param>
  /// <param name="mask">Mask</param>
  void AddOutputEventHandler(Subscriber<OutputEvent>.EventOccurred handler, UInt64 id, UInt64 mask);

  /// <summary>
  /// Removes a handler for callbacks when the logical output changes.
  /// </summary>
  /// <param name="handler">Function to call when logical output changes.</param>
  /// <param name="id">Logical output Id</param>
  /// <param name="mask">Mask</param>
  void RemoveOutputEventHandler(Subscriber<OutputEvent>.EventOccurred handler, UInt64 id, UInt64 mask);
}
}
