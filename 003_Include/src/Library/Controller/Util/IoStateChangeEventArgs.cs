/*
 * Carries one IO point change for an event, in either digital or analog form. The constructor used
 * decides the form, and the Analog flag tells readers which value fields hold data.
 */
using System;

namespace Ixbeza.IEC61131.IdeMotion
{
    /// <summary>
    /// Arguments that deal with an event containing IO.
    /// </summary>
    public class IoStateChangeEventArgs : EventArgs
    {
        private ulong id_;

        private bool input_;

        private bool analog_;
        private ulong val_;
        private double analogVal_;
        private ulong mask_;

        /// <summary>
        /// Digital form. It stores val and mask as given, sets Analog to false and zeroes the
        /// analog value.
        /// </summary>
        public IoStateChangeEventArgs(ulong id, ulong val, ulong mask, bool input)
        {
            id_ = id;
            val_ = val;
            input_ = input;
            analog_ = false;
            mask_ = mask;
            analogVal_ = 0d;
        }

        /// <summary>
        /// Analog form. DigitalVal and Mask are both zero, so readers must check Analog before
        /// using them.
        /// </summary>
        public IoStateChangeEventArgs(ulong id, double val, bool input)
        {
            id_ = id;
            val_ = 0;
            input_ = input;
            analog_ = true;
            mask_ = 0;
            analogVal_ = val;
        }

        public ulong Id
        {
            get { return id_; }
        }

        public ulong DigitalVal
        {
            get { return val_; }
        }

        public double AnalogVal
        {
            get { return analogVal_; }
        }

        public ulong Mask
        {
            get { return mask_; }
        }

        public bool Input
        {
            get { return input_; }
        }

        public bool Analog
        {
            get { return analog_; }
        }
    }
}
