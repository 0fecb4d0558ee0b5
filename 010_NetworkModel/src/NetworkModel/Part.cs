/*
 * Immutable description of a catalog part: number, device type, maker, name, description, minimum
 * firmware, parameter definitions by property number, LED grid and I/O definition. Identity rests
 * on the part number alone: Equals, GetHashCode and CompareTo all use it, so two parts with the
 * same number but different data are equal and sort together.
 */
using System;
using System.Text;
using System.Collections;
using System.Collections.Generic;

using Ixbeza.IEC61131.IdeUtil;

namespace Ixbeza.IEC61131.NetworkModel
{
	internal class Part : IComparable, IPart
	{
		private string partNumber_;
		private string deviceType_;
		private string manufacturer_;
		private string name_;
		private string description_;
		private ProductVersion minFirmwareRequired_;
		private Dictionary<string, IParameter> propertyHash_;
		private ILed[][] ledList_;
		private IPartIo io_;

		public Part(string partNumber, string deviceType, string manufacturer, 
			string name, string description, string minFirmware, 
			Dictionary<string, IParameter> propertyHash, ILed[][] ledList, IPartIo io)
		{
			// Check from NULL
			if(partNumber == null)
			{
				throw new ArgumentNullException("Part # cannot be null.");
			}

			// The number is trimmed before the empty check, so "  " is rejected as empty.
			partNumber_ = partNumber.Trim();

			// Check for empty string
			if(partNumber_ == "")
			{
				throw new ArgumentException("Part # cannot be an empty string.");
			}

			// If the next 4 items are NULL just put in empty strings
			if(deviceType == null) deviceType = "";
			if(manufacturer == null) manufacturer = "";
			if(name == null) name = "";
			if(description == null) description = "";

			deviceType_ = deviceType.Trim();
			manufacturer_ = manufacturer.Trim();
			name_ = name.Trim();
			description_ = description.Trim();
			// The firmware string is turned into a ProductVersion once, here.
			minFirmwareRequired_ = ProductVersionFactory.GetProductVersion(minFirmware);
			propertyHash_ = propertyHash;
			ledList_ = ledList;
			io_ = io;
		}

		public IParameter this[string key]
		{
			get
			{
				// Unknown property numbers return null; a null key makes ContainsKey throw
				// ArgumentNullException.
				if(propertyHash_.ContainsKey(key))
				{
					return propertyHash_[key];
				}
				return null;
			}
		}

		public IPartIo Io
		{
			get{ return io_;}
		}

		public IEnumerator<IParameter> ParameterEnumerator
		{
			get
			{
				return propertyHash_.Values.GetEnumerator();
			}
		}

		public IEnumerator<ILed> LedEnumerator
		{
			get 
			{
				// Flattens the LED grid row by row into a new list; null slots in a row are
				// included as they are.
				List<ILed> ledList = new List<ILed>();
				foreach(ILed[] leds in ledList_)
				{
					foreach(ILed led in leds)
					{
						ledList.Add(led);
					}
				}

				return ledList.GetEnumerator();
			}
		}

		public IEnumerator<IPartIoBlock> IoBlockEnumerator
		{
			// Each call asks the I/O definition for a fresh enumerator.
			get{ return io_.GetPartIoBlocks();}
		}

		public string PartNumber
		{
			get
			{
				return partNumber_;
			}
		}

		public string DeviceType
		{
			get
			{
				return deviceType_;
			}
		}

		public string Manufacturer
		{
			get
			{
				return manufacturer_;
			}
		}

		public string Name
		{
			get
			{
				return name_;
			}
		}

		public string Description
		{
			get
			{
				return description_;
			}
		}

		public ProductVersion MinFirmwareRequired
		{
            get
            {
                return minFirmwareRequired_;
            }
		}

		public override bool Equals(object obj)
		{
			
			if(obj == null)
			{
				return false;
			}
			if(obj is Part)
			{
                Part part = (Part)obj;

                // Ordinal, case-sensitive comparison of trimmed numbers, so "ab" and "AB" are
                // different parts.
                return this.partNumber_.Equals(part.PartNumber);
			}
			else
			{
				return false;
			}
		}

		public override int GetHashCode()
		{
			return partNumber_.GetHashCode();
		}

		public override string ToString()
		{
			StringBuilder partString = new StringBuilder();
			

			// Start off with the part # for easy sorting
			partString.Append("Part #");
			// Example: number "100", name "Drive", description "Servo" gives "Part #100 - Drive;
			// Servo".
			partString.Append(partNumber_);
			partString.Append(" - ");
			partString.Append(name_);
			partString.Append("; ");
			partString.Append(description_);

			return partString.ToString();
		}

		public int CompareTo(object obj)
		{
			if(obj == null)
			{
				throw new ArgumentNullException();
			}
			if(obj is Part)
			{
				Part partComparedTo = (Part)obj;
				// Uses culture-sensitive string ordering; anything that is not a Part throws
				// ArgumentException, and null throws ArgumentNullException.
				return partNumber_.CompareTo(partComparedTo.PartNumber);
			}
			else
			{
				throw new ArgumentException();
			}
		}

		public bool HasProperty(string propNum)
		{
			return propertyHash_.ContainsKey(propNum);
		}
    }
}
