/*
 * Rejects loopback addresses (first octet 127) and class D and E addresses (first octet above
 * 223), and otherwise returns the wrapped validator's verdict.
 */
using System;
using System.Net;

namespace Ixbeza.IEC61131.IdeUtil
{
	public class IpAddressValidatorClassesABC : IpAddressValidatorAbstract
	{
		public IpAddressValidatorClassesABC(IIpAddressValidator validator): base(validator)
		{
		}
		public override bool ValidateAddress(IPAddress address)
		{
			if (address == null)
			{
				// Null is rejected before the wrapped validator is consulted.
				throw new ArgumentNullException();
			}
			// Called before the local checks, so the wrapped validator runs even for addresses
			// this class rejects.
			bool prevResult = validator_.ValidateAddress(address);
			byte[] bytes = address.GetAddressBytes();
			if (bytes[0] == 127)
			{
				return false;
			}
			if (bytes[0] > 223)
			{
				return false;
			}
			
			return prevResult;
		}
	}
}
