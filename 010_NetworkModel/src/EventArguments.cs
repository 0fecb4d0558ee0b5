using System;
using System.Xml.Serialization;

namespace Ixbeza.IEC61131.NetworkModel
{
    /// <summary>
    /// This class defines the event args used when an IOPoint event is raise
    /// </summary>
    public class IoPointEventArgs : EventArgs
    {
        private UInt64 id_;

        private UInt64 val_;

        private bool on_;

        private UInt64 mask_;

        /// <summary>
        /// Constructs an IoPointEventArgs based on the boolean
        /// state.  If the bit is high, "on" should be true,
        /// if low false
        /// </summary>
        /// <param name="on">True if bit is high, or false if
        /// low</param>
        public IoPointEventArgs(bool on)
        {
            on_ = on;
        }

        /// <value>
        /// This property returns the id, which
        /// is the IP address of the IoNode broadcasting
        /// a packet
        /// </value>
        public UInt64 Id
        {
            get
            {
                return id_;
            }
        }

        /// <value>
        /// This returns the aggregate value of
        /// all of the bits.
        /// </value>
        public UInt64 Val
        {
            get
            {
                return val_;
            }
        }

        /// <value>
        /// This property returns whether or not a
        /// bit is on or off.  True is on, and false means off
        /// </value>
        public bool On
        {
            get
            {
                return on_;
            }
        }

        /// <value>
        /// This returns the mask associated with the
        /// broadcast
        /// </value>
        public UInt64 Mask
        {
            get
            {
                return mask_;
            }
        }
    }
}
