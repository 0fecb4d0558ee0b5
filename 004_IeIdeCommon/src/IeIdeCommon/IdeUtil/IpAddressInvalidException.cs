using System;

namespace Ixbeza.IEC61131.IdeUtil
{
    /// <summary>
    /// Throw this exception if the IP_Address is not in the correct form
    /// </summary>
    public class IpAddressInvalidException : Exception
    {
        string ipAddress_;

        /// <summary>
        /// Initializes a new instance of the IpAddressInvalidException class with the specified address.
        /// </summary>
        public IpAddressInvalidException(string address) 
        {
            ipAddress_ = address;

        }

        /// <summary>
        /// Initializes a new instance of the IpAddressInvalidException class with the specified message.
        /// </summary>
        /// <param name="message">The string to display when the exception is thrown.</param>
        public IpAddressInvalidException(string address, string message) : base (message)
        {
            ipAddress_ = address;

        }
        /// <summary>
        /// The IP Address that is invalid
        /// </summary>
        public string IpAddress
        {
            get { return ipAddress_; }
        }
    }
}
