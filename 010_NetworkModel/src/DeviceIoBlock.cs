/*
 * Holds one I/O block of a device: its id, direction, mask and current digital or analog value,
 * plus the individual I/O points when it is built from a digital part description. Setting
 * DigitalValue or AnalogValue to a new value raises IoBlockValueChanged with the id, the new
 * value, the mask and an IoType chosen from the direction; writing an unchanged value raises
 * nothing. Only the first constructor builds points and highestPosition_, the analog one keeps min
 * and max, and the last has no part description.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using Ixbeza.IEC61131.NetworkModel;

namespace Ixbeza.IEC61131.NetworkModel
{
	public class DeviceIoBlock : IDeviceIoBlock, IEnumerable<DeviceIoPoint>
	{
		private bool isInput_;
		private UInt64 id_;
		private UInt64 digitalVal_;
		private List<DeviceIoPoint> ioPoints_;
		private UInt64 highestPosition_;
		private IPartIoBlock ioBlock_;
		private double min_;
		private double max_;
		private double analogVal_;
		private UInt64 mask_;

		
		public DeviceIoBlock(IPartIoBlock ioBlock, bool isInput, UInt64 id, UInt64 mask)
		{
			id_ = id;
			isInput_ = isInput;
			ioPoints_ = new List<DeviceIoPoint>();
			ioBlock_ = ioBlock;
			// Only bits allowed by both the caller's mask and the part's own mask survive.
			mask_ = mask & ioBlock_.Mask;

			UInt64 value = 0x00000001;
			UInt64 valPos = 0;
			ioPoints_ = new List<DeviceIoPoint>();
			IEnumerator<VariablePosition> posIterator = ioBlock_.VariablePositionEnumerator;
			// Without variable positions the points come from the mask: value walks 1, 2, 4 up to
			// bit 31, and each set bit gives a point with that bit value and a 1-based index. Mask
			// 0x5 gives points for 1 (index 1) and 4 (index 3), leaving highestPosition_ at 4.
			// Bits above 31 are not scanned.
			if (posIterator == null)
			{
				while (value <= 0x80000000)
				{
					if ((value & mask_) != 0)
					{
						highestPosition_ = value;
						ioPoints_.Add(new DeviceIoPoint(isInput, highestPosition_, value, (int)(valPos + 1)));
					}

					value <<= 1;
					valPos++;
				}

				return;
			}

			highestPosition_ = 0;
			// With variable positions the mask is not consulted; position p gives bit value 1 << p
			// and index p + 1, and highestPosition_ keeps the largest bit value seen, so positions
			// 0 and 5 leave it at 32.
			while (posIterator.MoveNext())
			{
				value = (UInt64)0x1 << (int)(posIterator.Current.Position);
				if (highestPosition_ < value)
				{
					highestPosition_ = value;
				}
				ioPoints_.Add(new DeviceIoPoint(isInput, value, value, (int)(posIterator.Current.Position + 1)));
			}
		}

		
		public DeviceIoBlock(IPartIoBlock ioBlock, bool isInput, UInt64 id, double min, double max, UInt64 mask)
		{
			id_ = id;
			isInput_ = isInput;
			ioBlock_ = ioBlock;
			// Analog blocks keep the mask unchanged and get no I/O points.
			mask_ = mask;
			min_ = min;
			max_ = max;
			ioPoints_ = new List<DeviceIoPoint>();
		}

		
		public DeviceIoBlock(bool isInput, UInt64 id, UInt64 mask)
		{
			isInput_ = isInput;
			id_ = id;
			mask_ = mask;
			// No part description is stored, so IoDescription returns null and GetHashCode counts
			// it as 0.
			ioPoints_ = new List<DeviceIoPoint>();
		}

		
		public event IoBlockValueChangedEventHandler IoBlockValueChanged;

		public IPartIoBlock IoDescription
		{
			get
			{
				return ioBlock_;
			}
		}

		public UInt64 Id
		{
			get
			{
				return id_;
			}
		}

		public bool IsInput
		{
			get
			{
				return isInput_;
			}
		}

		public UInt64 GetHighestPosition()
		{
			return highestPosition_;
		}

		public UInt64 DigitalValue
		{
			get
			{
				return digitalVal_;
			}
			set
			{
				// The event fires only on a real change and only when a handler is attached.
				if (digitalVal_ != value)
				{
					digitalVal_ = value;
					//Fire event
					if (IoBlockValueChanged != null)
					{
						IoType typeVal;
						if (isInput_)
						{
							typeVal = IoType.DigitalInput;
						}
						else
						{
							typeVal = IoType.DigitalOutput;
						}
						IoBlockValueChanged(this, new IoBlockEventArgs(id_, digitalVal_, mask_, typeVal));
					}
				}
			}
		}

		public double AnalogValue
		{
			get
			{
				return analogVal_;
			}
			set
			{
				if (analogVal_ != value)
				{
					analogVal_ = value;
					//Fire event
					if (IoBlockValueChanged != null)
					{
						IoType typeVal;
						if (isInput_)
						{
							typeVal = IoType.AnalogInput;
						}
						else
						{
							typeVal = IoType.AnalogOutput;
						}
						IoBlockValueChanged(this, new IoBlockEventArgs(id_, analogVal_, mask_, typeVal));
					}
				}
			}
		}

		public UInt64 Mask
		{
			get
			{
				return mask_;
			}
		}

	#region IEnumerable<DeviceIoPoint> Members

		public IEnumerator<DeviceIoPoint> GetEnumerator()
		{
			return ioPoints_.GetEnumerator();
		}

	#endregion

	#region IEnumerable Members

		IEnumerator IEnumerable.GetEnumerator()
		{
			return GetEnumerator();
		}

	#endregion

		public override bool Equals(object obj)
		{
			if (!(obj is DeviceIoBlock))
				return false;

			DeviceIoBlock deviceIoBlock = (DeviceIoBlock)obj;

			// Points are compared in list order once the counts match, so the same points in a
			// different order make the blocks unequal.
			bool ret_val = (analogVal_.Equals(deviceIoBlock.analogVal_)) &&
						   (digitalVal_.Equals(deviceIoBlock.digitalVal_)) &&
						   (highestPosition_.Equals(deviceIoBlock.highestPosition_)) &&
						   (id_.Equals(deviceIoBlock.id_)) &&
						   (object.Equals(ioBlock_, deviceIoBlock.ioBlock_)) &&
						   (isInput_.Equals(deviceIoBlock.isInput_)) &&
						   (mask_.Equals(deviceIoBlock.mask_)) &&
						   (max_.Equals(deviceIoBlock.max_)) &&
						   (min_.Equals(deviceIoBlock.min_)) &&
						   (ioPoints_.Count.Equals(deviceIoBlock.ioPoints_.Count));

			if (ret_val)
			{
				for (int ndx = 0; ndx < ioPoints_.Count; ndx++)
				{
					if (!ioPoints_[ndx].Equals(deviceIoBlock.ioPoints_[ndx]))
					{
						ret_val = false;
						break;
					}
				}
			}

			return ret_val;
		}

		public override int GetHashCode()
		{
			return 29 + 17 * (analogVal_.GetHashCode() +
								digitalVal_.GetHashCode() +
								highestPosition_.GetHashCode() +
								id_.GetHashCode() +
								(ioBlock_ == null ? 0 : ioBlock_.GetHashCode()) +
								isInput_.GetHashCode() +
								mask_.GetHashCode() +
								max_.GetHashCode() +
								min_.GetHashCode() +
								ioPoints_.GetHashCode());
		}
	}
}
