/*
 * Base class for chained IP validators. Each holds an inner validator in validator_, which a
 * subclass consults in ValidateAddress.
 */
using System.Net;
using System.Net.NetworkInformation;

namespace Ixbeza.IEC61131.IdeUtil
{
    public abstract class IpAddressValidatorAbstract : IIpAddressValidator
    {
        protected IIpAddressValidator validator_;

        public abstract bool ValidateAddress(IPAddress address);

        public IpAddressValidatorAbstract(IIpAddressValidator validator)
        {
            SetValidator(validator);
        }

        /// <summary>
        /// A null validator is replaced by the accept-all validator, so validator_ is never null.
        /// </summary>
        public void SetValidator(IIpAddressValidator validator)
        {
            if (validator == null)
            {
                validator_ = new IpAddressValidatorNull();
            }
            else
            {
                validator_ = validator;
            }
        }
    }
}
