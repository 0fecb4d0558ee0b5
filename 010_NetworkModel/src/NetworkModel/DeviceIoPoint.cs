/*
 * Immutable description of one device I/O point: whether it is an input, its position and bit
 * mask, and the position used for display. Two points are equal only when all four values match.
 */
using System;

namespace Ixbeza.IEC61131.NetworkModel
{
	public class DeviceIoPoint
	{
        private bool input_;
		private ulong position_;
		private ulong mask_;
		private int displayPosition_;

		public DeviceIoPoint(bool input, ulong position, ulong mask, int displayPosition)
		{
            input_ = input;
			position_ = position;
			mask_= mask;
			displayPosition_ = displayPosition;
		}

		public ulong Position
		{
			get{ return position_;}
		}

		public ulong Mask
		{
			get{ return mask_;}
		}

        public bool Input
        {
            get { return input_; }
        }

		public int DisplayPosition
		{
			get{ return displayPosition_;}
		}

		public override bool Equals(object obj)
		{
			if(!(obj is DeviceIoPoint))
			{
				return false;
			}

			DeviceIoPoint ioPoint = (DeviceIoPoint)obj;

			return displayPosition_.Equals(ioPoint.displayPosition_) &&
				input_.Equals(ioPoint.input_) &&
				mask_.Equals(ioPoint.mask_) &&
				position_.Equals(ioPoint.position_);
		}

		public override int GetHashCode()
		{
            // Sums the four field hashes before scaling, so equal points always hash alike;
            // because it is a plain sum, swapping the position and mask values gives the same
            // hash.
            return 29 + 17 * (displayPosition_.GetHashCode() + input_.GetHashCode() + mask_.GetHashCode() + position_.GetHashCode());
		}
	}
}
