/*
 * Exception raised when no IP address is found, recording the location that was searched.
 */
using System;

namespace Ixbeza.IEC61131.IdeUtil
{
    public class IpAddressNotFoundException : System.Exception
    {
        private string locationSearched_;

        /// <summary>
        /// This form passes no message, so Message is the base Exception default.
        /// </summary>
        public IpAddressNotFoundException(string locationSearched)
        {
            locationSearched_ = locationSearched;
        }
        public IpAddressNotFoundException(string locationSearched, string message) : base(message)
        {
            this.locationSearched_ = locationSearched;
        }

        public string LocationSearched
        {
            get
            {
                return locationSearched_;
            }
        }

    }
}
