using System;

namespace Ixbeza.IEC61131.NetworkModel
{
    /// <summary>
    /// This simple class associates an Led with a device and holds its state
    /// </summary>
    public class DeviceLed
    {
        /// <summary>
        /// Pairs an LED with the id of the device it belongs to, plus an on/off state.
        /// </summary>
        private ILed led_;
        private UInt64 id_;
        private bool on_;

        /// <summary>
        /// This event is raised when the state of the led is changed
        /// </summary>
        public event StateSetEventHandler StateSet;

        /// <summary>
        /// Constructs a simple instance of a device led
        /// </summary>
        /// <param name="id">Id of the device belonging to the Led</param>
        /// <param name="led">The Led interface to be associated with
        /// the device</param>
        public DeviceLed(UInt64 id, ILed led)
        {
            id_ = id;
            led_ = led;
        }

        /// <summary>
        /// This property reads the Led interface associated with device
        /// </summary>
        public ILed Led
        {
            get
            {
                return led_;
            }
        }

        /// <summary>
        /// This property reads the device of which the Led belongs 
        /// </summary>
        public UInt64 Id
        {
            get
            {
                return id_;
            }
        }

        /// <summary>
        /// This property sets whether or not the Led interface is on or off.
        /// An On state is True, and an Off state is False
        /// </summary>
        public bool On
        {
            get
            {
                return on_;
            }
            set
            {
                // StateSet is raised on every assignment, even when the value does not change.
                on_ = value;
                if (StateSet != null)
                {
                    StateSet(this, new EventArgs());
                }
            }
        }
        /// <summary>
        /// Identity is the device id plus the LED only. The on/off state is left out, so toggling
        /// an LED does not change its place in a hash set.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (!(obj is DeviceLed))
            {
                return false;
            }
            DeviceLed deviceLed = (DeviceLed)obj;

            // led_ must be non-null here and in GetHashCode, or a NullReferenceException is
            // thrown.
            return (id_.Equals(deviceLed.id_) && led_.Equals(deviceLed.led_));
        }
        public override int GetHashCode()
        {
            return 29 + 17 * (id_.GetHashCode() +
                led_.GetHashCode());
        }
    }
}
