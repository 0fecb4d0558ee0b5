/*
 * Resolves values for remote-call parameters from a device instance parameter by reflection. Each
 * call parameter names a source type and a property or field name. The source is the instance
 * parameter, its device parameter, or else the owner node, whose value comes from its additional
 * fields. GetParameterValue wraps one such value, while GetParameterList collects raw values in
 * call-parameter order.
 */
using System;
using System.Reflection;

namespace Ixbeza.IEC61131.NetworkModel
{
	public class RmiParameterValueFactory
	{
		Assembly assembly_;
		public RmiParameterValueFactory()
		{
			// The assembly path is the startup path joined to the assembly name with a backslash.
			assembly_ = Assembly.Load(AssemblyName.GetAssemblyName(Strings.Names.ApplicationStartupPath + @"\" + Strings.Names.AssemblyName));
		}

		public IRmiParameterValue GetParameterValue(IDeviceInstanceParameter parameter, IRmiParameter rmiParameter)
		{
			object o = null;
			if (rmiParameter.ValueObject.Equals(parameter.GetType()))
			{
				o = parameter;
			}
			// This check runs after the first one, so the device parameter wins when both types
			// match.
			if (rmiParameter.ValueObject.Equals(parameter.DeviceParameter.GetType()))
			{
				o = parameter.DeviceParameter;
			}
			if (o !=null)
			{
				PropertyInfo pi = o.GetType().GetProperty(rmiParameter.ValueField);
				object v = null;
				if (pi != null)
				{
					v = pi.GetValue(o, null);
					if (v != null)
					{
						return new RmiParameterValue(v, rmiParameter);
					}
				}
			}
			// Reached when no source type matched, or the property is missing or returns null; the
			// match is on the owner node's base type.
			if (rmiParameter.ValueObject.Equals(parameter.OwnerNode.GetType().BaseType))
			{
				o = parameter.OwnerNode;
				return new RmiParameterValue(parameter.OwnerNode.FindAdditionalField(rmiParameter.ValueField).Value, rmiParameter);
			}

			//no paramvalue found
			return null;
		}

		public Object[] GetParameterList(IDeviceInstanceParameter parameter, IRmiCall rmiCall)
		{
			object o = null;
			// Slots with no matching source stay null, and an empty parameter list yields an empty
			// array.
			Object[] parameterList = new Object[rmiCall.Parameters.Count];

			for (int i=0; i < rmiCall.Parameters.Count;i++)
			{
				IRmiParameter rmiParameter = rmiCall.Parameters[i];
				o = null;
			
				if (rmiParameter.ValueObject.Equals(parameter.GetType()))
				{
					o = parameter;
				}
				if (rmiParameter.ValueObject.Equals(parameter.DeviceParameter.GetType()))
				{
					o = parameter.DeviceParameter;
				}
				if (o !=null)
				{
					PropertyInfo pi = o.GetType().GetProperty(rmiParameter.ValueField);
					object v = null;
					if (pi != null)
					{
						v = pi.GetValue(o, null);
						if (v != null)
						{
							parameterList[i] = v;
							// Skips the owner-node fallback once a non-null property value is
							// found.
							continue;
						}
					}
				}
				if (rmiParameter.ValueObject.Equals(parameter.OwnerNode.GetType().BaseType))
				{
					o = parameter.OwnerNode;
					parameterList[i] = parameter.OwnerNode.FindAdditionalField(rmiParameter.ValueField).Value;
				}
			}
			return parameterList;
		}
	}
}
