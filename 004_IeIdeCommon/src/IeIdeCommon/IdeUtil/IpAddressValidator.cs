/*
 * Validator that runs the wrapped validator and then rejects null addresses and those whose first
 * or last byte is 0. The zero-byte checks override the wrapped result.
 */
using System.Net;
using System.Net.NetworkInformation;

namespace Ixbeza.IEC61131.IdeUtil
{
    public class IpAddressValidator : IpAddressValidatorAbstract
    {
        public IpAddressValidator(IIpAddressValidator validator) : base(validator){}

        public override bool ValidateAddress(IPAddress address)
        {
            bool valid = true;
            if (address == null)
            {
                return false;
            }
            valid = validator_.ValidateAddress(address);

            // Index 3 is the last byte only for IPv4 addresses.
            byte[] bytes = address.GetAddressBytes();
            
            //The leading 0 is invalid.
            if (bytes[0] == 0)
            {
                return false;
            }
            //The ending 0 is invalid.
            if (bytes[3] == 0)
            {
                return false;
            }
            return valid;
        }
    }
}
