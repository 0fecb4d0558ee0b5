using System;
using Ixbeza.IEC61131.RMI.Util;
using System.Collections.Generic;

namespace Ixbeza.IEC61131.RMI.Modules
{

/// Axis interface.
public interface IAxis {

  /// <summary>
  /// Clears any latched alarms on an axis.
  /// </summary>
  /// <param name="axis">Axis name</param>
  void ClearAlarm(string axis);

/// <summary>
        /// Get a list of properties belonging to a given axis and feature.
        /// This list may contain both hardware properties (which are read-only) and software properties.
        /// </summary>
        /// <param name="axis">Axis name</param>
        /// <param name="feature">Feature to get properties. Only UnitConversion and Limits are support by this version of the interface. Use the enumerated UnitConversionType and LimitType</param>
        /// <param name="propertyName">List of property names</param>
  void GetPropertyList(string axis, string feature, out string[] propertyName);

/// <summary>
        /// Get the value of a property on a given axis
        /// </summary>
        /// <param name="axis">Axis name</param>
        /// <param name="feature">Feature to get properties. Only UnitConversion and Limits are support by this version of the interface. Use the enumerated UnitConversionType and LimitType</param>
        /// <param name="propertyName">Name of the property</param>
        /// <return>Property value</return>
  Property GetProperty(string axis, string feature, string propertyName);

/// <summary>
        /// Sets the value of a property on a given axis.
        /// The property must not be a hardware-based property (hardware properties are read-only).
        /// </summary>
        /// <param name="axis">Axis name</param>
        /// <param name="feature">Feature to get properties. Only UnitConversion and Limits are support by this version of the interface. Use the enumerated UnitConversionType and LimitType</param>
        /// <param name="propertyName">Name of the property</param>
        /// <param name="property">The value of the property</param>
        /// <param name="permanent">Indicates whether the data value should be saved in permanent storage</param>
  void SetProperty(string axis, string feature, string propertyName, Property property, bool permanent);

  /// <summary>
  /// Get axis data
  /// </summary>
  /// <param name="axis">Axis Name</param>
  /// <return>Information on feedback position, velocity, acceleration, torque, and status</return>
  AxisData GetData(string axis);

  /// <summary>
  /// Get axis status
  /// </summary>
  /// <param name="axis">Axis Name</param>
  /// <return>Current axis status</return>
  AxisStatus GetAxisStatus(string axis);

  /// <summary>
  /// Reads a drive parameter.
  /// Please reference the Σ-7 drive manual and design tool for valid drive parameters.
  /// </summary>
  /// <param name="axis">Axis Name</param>
  /// <param name="paramId">Parameter ID</param>
  /// <param name="paramSize">Size of parameter returned in bytes (between 1 and 4)</param>
  /// <return>Drive parameter value</return>
  UInt64 ReadDriveParam(string axis, UInt64 paramID, Int32 paramSize);

  /// <summary>
  /// Write a drive parameter.
  /// Please reference the Σ-7 drive manual and design tool for valid drive parameters.
  /// </summary>
  /// <param name="axis">Axis Name</param>
  /// <param name="paramId">Parameter ID</param>
  /// <param name="paramSize">Size of parameter returned in bytes (between 1 and 4)</param>
  /// <param name="paramVal">Value to write to the drive parameter</param>
  void WriteDriveParam(string axis, UInt64 paramID, Int32 paramSize, UInt64 paramVal);

  /// <summary>
  /// Write a drive parameter to the permanent memory of the drive.
  /// </summary>
  /// <param name="axis">Axis Name</param>
  /// <param name="paramId">Parameter ID</param>
  /// <param name="paramSize">Size of parameter in bytes (between 1 and 4)</param>
  /// <param name="paramVal">Value to write to the drive parameter</param>
  void WritePermanentDriveParam(string axis, UInt64 paramID, Int32 paramSize, UInt64 paramVal);

  /// <summary>
  /// Initializes an absolute encoder
  /// </summary>
  /// <param name="axis">Axis Name</param>
  void InitializeAbsEncoder(string axis);

  /// <summary>
  /// Enables the selected axis. Enable is asynchronous and you must check to see if the axis is enabled.
  /// </summary>
  /// <param name="axes">Axis name.</param>
  void Enable(string axes);

  /// <summary>
  /// Disables the selected axis. Disable is asynchronous and you must check to see if the axis is disabled.
  /// </summary>
  /// <param name="axes">Axis name.</param>
  void Disable(string axes);

  /// <summary>
  /// Sets the current absolute position of the axis to zero. The axis must be disabled.
  /// </summary>
  /// <param name="axes">Axis name.</param>
  void SetZeroPos(string axes);


  /// <summary>
  /// Get the unit conversion settings for an axis.
  /// </summary>
  /// <param name="axis">Axis name.</param>
  /// <param name="type">Unit conversion type</param>
  /// <return>Current unit conversion settings.</return>
  UnitConversion GetUnitConversion(string axis, Int16 type);

  /// <summary>
  /// Set the unit conversion settings for an axis.
  /// </summary>
  /// <param name="axis">Axis name.</param>
  /// <param name="type">Arm Length Settings.</param>
  void SetUnitConversion(string axis, Int16 type, UnitConversion settings);

  /// <summary>
  /// Get the soft limit settings for an axis.
  /// </summary>
  /// <param name="axis">Axis name.</param>
  /// <param name="LimitType Type">Limit type</param>
  /// <return>Current soft limit settings.</return>
  Constraint GetLimits(string axis, Int16 type);

  /// <summary>
  /// Set the soft limit settings for an axis.
  /// </summary>
  /// <param name="axis">Axis name.</param>
  /// <param name="LimitType type">Limit type</param>
  /// <param name="Constraint settings">Soft limit settings.</param>
  void SetLimits(string axis, Int16 type, Constraint constraint);

  /// <summary>
  /// Get the machine cycle position range for an axis.
  /// </summary>
  /// <param name="axis">Axis name.</param>
  /// <return>Current machine cycle position settings.</return>
  Constraint GetMachineCycle(string axis);

  /// <summary>
  /// Set the machine cycle position range for an axis.
  /// </summary>
  /// <param name="Axis ">Axis name.</param>
  /// <param name="Constraint range">Position range settings.</param>
  void SetMachineCycle(string axis, Constraint range);

  /// <summary>
  /// Data events are subscribed per axis name. An axis with no subscription produces no callbacks
  /// here.
  /// </summary>
  void AddAxisDataEventHandler(Subscriber<AxisDataEvent>.EventOccurred handler, string axisName);
  /// <summary>
  /// To unsubscribe, pass the same delegate and the same axis name used when adding. A different
  /// name does not match the registration.
  /// </summary>
  void RemoveAxisDataEventHandler(Subscriber<AxisDataEvent>.EventOccurred handler, string axisName);

  /// <summary>
  /// The AxisStatus mask is part of the subscription. The same handler can be added for one axis
  /// several times with different masks.
  /// </summary>
  void AddAxisStatusEventHandler(Subscriber<AxisStatusEvent>.EventOccurred handler, string axisName, AxisStatus mask);
  /// <summary>
  /// Removal takes the same handler, axis name and mask. Keep all three if the subscription must be
  /// undone later.
  /// </summary>
  void RemoveAxisStatusEventHandler(Subscriber<AxisStatusEvent>.EventOccurred handler, string axisName, AxisStatus mask);
}
}
