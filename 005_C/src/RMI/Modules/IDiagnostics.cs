using System;
using Ixbeza.IEC61131.RMI.Util;

namespace Ixbeza.IEC61131.RMI.Modules
{

/// <summary>
/// All sizes are reported in bytes as UInt64.
/// </summary>
public interface IDiagnostics {
  /// <summary>
  /// Get the total bytes free on the controller.
  /// </summary>
  /// <return>Bytes free</return>
  UInt64 GetBytesFree();

  /// <summary>
  ///  Get the largest contiguous memory block available on the controller.
  /// </summary>
  /// <return>Max block size</return>
  UInt64 GetMaxBlockSize();

  /// <summary>
  /// Gets the total heap memory size of the controller
  /// </summary>
  /// <return>Total memory size</return>
  UInt64 GetTotalMemorySize();

  /// <summary>
  /// These calls report on the named file system, as opposed to the heap figures returned above.
  /// </summary>
  UInt64 GetFSTotalMemory(string fsName);

  UInt64 GetFSBytesFree(string fsName);

  /// <summary>
  /// Each MemoryEvent carries both bytesFree and maxBlockSize together.
  /// </summary>
  void AddMemoryEventHandler(Subscriber<MemoryEvent>.EventOccurred handler);
  void RemoveMemoryEventHandler(Subscriber<MemoryEvent>.EventOccurred handler);
}
}
