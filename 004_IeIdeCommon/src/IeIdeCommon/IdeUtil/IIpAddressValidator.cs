/*
 * Contract for validating an IP address and for attaching another validator through SetValidator.
 */
using System.Net;

namespace Ixbeza.IEC61131.IdeUtil
{
	public interface IIpAddressValidator
	{
		bool ValidateAddress(IPAddress address);
		void SetValidator(IIpAddressValidator validator);
	}
	
}
