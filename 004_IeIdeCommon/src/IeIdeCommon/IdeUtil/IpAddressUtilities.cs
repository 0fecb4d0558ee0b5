using System;
using System.Net;

namespace Ixbeza.IEC61131.IdeUtil
{
	public static class IpAddressUtilities
	{
		public enum NetworkClass
		{
			A, B, C, D, E, Unrecongnized
		}

		public static NetworkClass GetAddressNetworkClass(IPAddress address)
		{
			// First octets 0, 127 and 255 fall outside every range and stay Unrecongnized.
			NetworkClass retAdd = NetworkClass.Unrecongnized;
			byte[] octets = address.GetAddressBytes();
			if(octets[0] >= 1 && octets[0] <= 126)
				retAdd = NetworkClass.A;
			else if(octets[0] >= 128 && octets[0] <= 191)
				retAdd = NetworkClass.B;
			else if(octets[0] >= 192 && octets[0] <= 223)
				retAdd = NetworkClass.C;
			else if(octets[0] >= 224 && octets[0] <= 239)
				retAdd = NetworkClass.D;
			else if(octets[0] >= 240 && octets[0] <= 254)
				retAdd = NetworkClass.E;
			return retAdd;
		}

		public static IPAddress And(IPAddress address, IPAddress mask)
		{
			byte[] value = new byte[4];
			for(int i=0; i<4; i++)
			{	
				value[i] = (byte)(address.GetAddressBytes()[i] & mask.GetAddressBytes()[i]);
			}
			return new IPAddress(value);
		}
		
		public static byte[] StringToBytes(string address)
		{
			try
			{
				byte[] value = new byte[4];
				int index = address.LastIndexOf(".");
				value[3] = byte.Parse(address.Substring(index + 1));
				address = address.Substring(0, index);

				index = address.LastIndexOf(".");
				value[2] = byte.Parse(address.Substring(index + 1));
				address = address.Substring(0, index);

				index = address.LastIndexOf(".");
				value[1] = byte.Parse(address.Substring(index + 1));

				// With only three parts index is -1 here and Substring throws; with five parts
				// this piece still holds a dot and Parse throws; both cases end in null.
				value[0] = byte.Parse(address.Substring(0, index));

				return value;
			}
			catch(Exception)
			{			
			}
			// A parse failure, an octet above 255 or a null string all end here as null rather
			// than as an exception.
			return null;
		}

		public static IPAddress GetAddress(string address)
		{
			try
			{
				// A null array from StringToBytes makes the IPAddress constructor throw, so bad
				// text drops through to the fallback below.
				return new IPAddress(StringToBytes(address));
			}
			catch
			{
			
			}
			byte[] defaultAddress = {192, 168, 1, 1};
			return new IPAddress(defaultAddress);
		}
	}

	public class TcpIpSettings
	{
		public TcpIpSettings()
		{
			ipAddress_ = new IPAddress(new byte[] {192, 168, 1, 0});
			subnetMask_ = new IPAddress(new byte[] {255, 255, 255, 0});
			defaultGateway_ = new IPAddress(new byte[] {192, 168, 1, 1});
			hostName_ = "";
		}

		private IPAddress ipAddress_;
		public System.Net.IPAddress Address
		{
			get { return this.ipAddress_; }
			set 
			{ 
				this.ipAddress_ = value;
		
				if(this.SubnetMaskContainsZeros())
				{
					GenerateSubnet();
				}

				// A gateway with no zero octet is kept as it was, even if it lies outside the new
				// network.
				if(this.DefaultGatewayContainsZeros())
				{
					GenerateGateway();
				}
			}
		}

		private IPAddress subnetMask_;
		public System.Net.IPAddress SubnetMask
		{
			get { return this.subnetMask_; }
			set { this.subnetMask_ = value; }
		}

		private IPAddress defaultGateway_;
		public System.Net.IPAddress DefaultGateway
		{
			get { return this.defaultGateway_; }
			set { this.defaultGateway_ = value; }
		}

		private string hostName_;
		public string HostName
		{
			get { return this.hostName_; }
			set { this.hostName_ = value; }
		}


		/// <summary>
		/// Unlike the Address setter, this regenerates both values without checking for zeros
		/// first.
		/// </summary>
		public void GenerateSubnetAndGateway()
		{
			GenerateSubnet();
			GenerateGateway();
		}

		/// <summary>
		/// Only the octets of the class's default network part are checked; classes D and E and
		/// unrecognized addresses always give false.
		/// </summary>
		private bool SubnetMaskContainsZeros()
		{
			IpAddressUtilities.NetworkClass network = IpAddressUtilities.GetAddressNetworkClass(this.ipAddress_);
			
			if(network.Equals(IpAddressUtilities.NetworkClass.A))
			{
				if(this.SubnetMask.GetAddressBytes()[0] == 0)
				{
					return true;
				}
			}

			else if(network.Equals(IpAddressUtilities.NetworkClass.B))
			{
				if(this.SubnetMask.GetAddressBytes()[0] == 0 || this.SubnetMask.GetAddressBytes()[1] == 0)
				{
					return true;
				}
			}

			else if(network.Equals(IpAddressUtilities.NetworkClass.C))
			{
				if(this.SubnetMask.GetAddressBytes()[0] == 0 || this.SubnetMask.GetAddressBytes()[1] == 0  || this.SubnetMask.GetAddressBytes()[2] == 0)
				{
					return true;
				}
			}
			return false;
		}

		private bool DefaultGatewayContainsZeros()
		{
			// Any zero octet counts, including a zero last octet as in a network address.
			if(this.DefaultGateway.GetAddressBytes()[0] == 0 || this.DefaultGateway.GetAddressBytes()[1] == 0  || this.DefaultGateway.GetAddressBytes()[2] == 0 || this.DefaultGateway.GetAddressBytes()[3] == 0)
			{
				return true;
			}
			
			return false;
		}

		private void GenerateSubnet()
		{
			// For classes D and E and unrecognized addresses no branch matches and the mask stays
			// unchanged.
			IpAddressUtilities.NetworkClass network = IpAddressUtilities.GetAddressNetworkClass(this.ipAddress_);
			
			if(network.Equals(IpAddressUtilities.NetworkClass.A))
			{
				this.SubnetMask = new IPAddress(new byte[] {255, 0, 0, 0});
			}
				
			else if(network.Equals(IpAddressUtilities.NetworkClass.B))
			{
				this.SubnetMask = new IPAddress(new byte[] {255, 255, 0, 0});
			}
				
			else if(network.Equals(IpAddressUtilities.NetworkClass.C))
			{ 
				this.SubnetMask = new IPAddress(new byte[] {255, 255, 255, 0});
			}
		}

		private void GenerateGateway()
		{
			byte[] gateway = IpAddressUtilities.And(this.Address, this.SubnetMask).GetAddressBytes();
			gateway[3] |= 1;
			if(new IPAddress(gateway).Equals(this.Address))
			{
				// the first host is the controller itself (as the default 192.168.1.1 is): take the last host
				gateway[3] = (byte)((this.Address.GetAddressBytes()[3] | ~this.SubnetMask.GetAddressBytes()[3]) - 1);
			}
			this.DefaultGateway = new IPAddress(gateway);
		}

		public override bool Equals(object obj)
		{
			try
			{
				// A different type makes the cast throw and null makes the member access throw;
				// both are caught and give false.
				TcpIpSettings otherSetting = (TcpIpSettings)obj;
				
				return otherSetting.Address.Equals(this.ipAddress_) &&
					otherSetting.SubnetMask.Equals(this.subnetMask_) &&
					otherSetting.DefaultGateway.Equals(this.defaultGateway_) &&
					otherSetting.HostName.Equals(this.hostName_);

			}
			catch
			{
				return false;
			}
		}

		public override int GetHashCode()
		{
			// Uses the same four fields as Equals, so equal settings hash equally.
			return 29 + 17*ipAddress_.GetHashCode() + 17*subnetMask_.GetHashCode() + 17*defaultGateway_.GetHashCode() + 17*hostName_.GetHashCode();
		}

	}
}
