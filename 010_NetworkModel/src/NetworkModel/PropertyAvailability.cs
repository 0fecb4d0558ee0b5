/*
 * Pairs a device instance parameter with whether it is enabled and visible; PropertyValue reads
 * the parameter's project value on each access, so the wrapped parameter must be set.
 */
using System;

namespace Ixbeza.IEC61131.NetworkModel
{
	public class PropertyAvailability
	{
        private bool enabled_;
        private bool visible_;
        private IDeviceInstanceParameter deviceProperty_;

        public PropertyAvailability(bool enabled, bool visible, IDeviceInstanceParameter deviceProperty)
		{
            enabled_ = enabled;
            visible_ = visible;
            deviceProperty_ = deviceProperty;
		}

        public IDeviceValue PropertyValue
        {
            get
            {
                return deviceProperty_.ProjectValue;
            }
        }

        public IDeviceInstanceParameter DeviceProperty
        {
            get
            {
                return deviceProperty_;
            }
        }
		
		public bool Enabled
		{
            get { return enabled_; }
		}

        public bool Visible
        {
            get { return visible_;}
        }

        public override bool Equals(object obj)
        {
            if (!(obj is PropertyAvailability))
            {
                return false;
            }
            PropertyAvailability availability = (PropertyAvailability)obj;

            // A missing parameter on this side against one on the other side is unequal; otherwise
            // equality needs matching visibility, enabled state and parameter.
            if (deviceProperty_ == null && availability.DeviceProperty != null)
            {
                return false;
            }

            return visible_.Equals(availability.Visible) && enabled_.Equals(availability.Enabled) && deviceProperty_.Equals(availability.DeviceProperty);
        }

        public override int GetHashCode()
        {
            // The hash uses the same three values as Equals, so equal instances hash alike.
            return 29 + (17 * visible_.GetHashCode()) + (17 * enabled_.GetHashCode()) + (17 * deviceProperty_.GetHashCode());
        }
	}
}
