/*
 * Null-object validator that accepts every address and ignores SetValidator, which ends a
 * validator chain.
 */
using System.Net;
using System.Net.NetworkInformation;


namespace Ixbeza.IEC61131.IdeUtil
{
    class IpAddressValidatorNull : IIpAddressValidator
    {
        public bool ValidateAddress(IPAddress address) { return true; }
        public void SetValidator(IIpAddressValidator validator) { }
    }
}
