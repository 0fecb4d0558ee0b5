using System;
using System.Collections.Generic;
using Ixbeza.IEC61131.RMI.Util;

namespace Ixbeza.IEC61131.RMI.Modules
{

/// AxisManager interface
public interface IAxisManager {
  /// <summary>
  /// Get a list of the registered axis IDs on the controller.
  /// </summary>
  /// <return>Array of axis ID registered on the controller.</return>
  void GetAxes(out string[] axisName);

  /// <summary>
  /// Get a list of the axis group IDs on the controller.
  /// </summary>
  /// <returns>Array of axis group IDs.</returns>
  void GetAxisGroups(out string[] groupName);

  /// <summary>
  /// Create a new axis group.
  /// </summary>
  /// <param name="axes">List of axis IDs to be grouped</param>
  /// <param name="groupName">New axis group name</param>
  void GroupAxes(string[] axes, string groupName);

  /// <summary>
  /// Remove a group created with GroupAxes
  /// </summary>
  /// <param name = "groupName"> Name of axis group to ungroup.</param>
  void UngroupAxes(string groupName);

  /// <summary>
  /// Gets the maximum number of axes that are supported.
  /// </summary>
  UInt32 GetMaxAxisCount();
}
}
