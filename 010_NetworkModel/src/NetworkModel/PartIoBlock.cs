/*
 * Immutable I/O block of a part: analog or digital, input or output, bit mask, word index, point
 * count and an optional list of variable positions. The part number is trimmed and must be
 * non-empty, with error messages taken from NetworkModelStrings.
 */
using System;
using System.Collections.Generic;

namespace Ixbeza.IEC61131.NetworkModel
{

	internal class PartIoBlock : IPartIoBlock
	{
		private string partNumber_;
		private bool analog_;
		private bool input_;
		private ulong mask_;
		private int wordIndex_;
		private int numberOfPoints_;
		List<VariablePosition> variablePositionList_;

		public PartIoBlock(string partNumber, bool analog, bool input, ulong mask,
			int wordIndex, int numberOfPoints, List<VariablePosition> variablePositionList)
		{
			if(partNumber == null)
			{
				throw new ArgumentNullException(NetworkModelStrings.NullPartNumberError);
			}
			partNumber_ = partNumber.Trim();
			if(partNumber_ == "")
			{
				throw new ArgumentException(NetworkModelStrings.EmptyPartNumberError);
			}

			analog_ = analog;
			input_ = input;
			mask_ = mask;
			wordIndex_ = wordIndex;
			numberOfPoints_ = numberOfPoints;
			variablePositionList_ = variablePositionList;
		}

		public bool Analog
		{
			get{ return analog_;}
		}

		public bool Input
		{
			get{ return input_;}
		}

		public int WordIndex
		{
			get{ return wordIndex_;}
		}

		public ulong Mask
		{
			get{ return mask_;}
		}

		public int NumberOfPoints
		{
			get{ return numberOfPoints_;}
		}

		public IEnumerator<VariablePosition> VariablePositionEnumerator
		{
			get
			{
				// A null list yields a null enumerator, so callers must check for null before
				// MoveNext.
				if(variablePositionList_ != null)
				{
					return variablePositionList_.GetEnumerator() as IEnumerator<VariablePosition>;
				}
				else
				{
					return null;
				}
			}
		}

		public override bool Equals(object obj)
		{
			if(!(obj is PartIoBlock))
			{
				return false;
			}

			PartIoBlock comparedObject = (PartIoBlock)obj;


			IEnumerator<VariablePosition> compareList = comparedObject.VariablePositionEnumerator;
			if(compareList != null)
			{
				// Positions are compared by containment: each position of the other block must
				// appear in this block's list, order and duplicates are not checked, and positions
				// only this block has are not compared.
				while(compareList.MoveNext())
				{
					if(!variablePositionList_.Contains(compareList.Current))
					{
						return false;
					}
				}
			}
			else if(VariablePositionEnumerator != null)
			{
				// The other block has no position list but this one does, so they differ.
				return false;
			}

			return mask_.Equals(comparedObject.Mask) &&
				input_.Equals(comparedObject.Input) &&
				analog_.Equals(comparedObject.Analog) &&
				partNumber_.Equals(comparedObject.PartNumber) &&
				wordIndex_.Equals(comparedObject.WordIndex) &&
				numberOfPoints_.Equals(comparedObject.NumberOfPoints);
		}

		public override int GetHashCode()
		{
			// Hashes only fields that Equals also compares, so equal blocks always hash alike.
			return 29 + 
				(17 * partNumber_.GetHashCode()) +
				(17 * analog_.GetHashCode()) +
				(17 * input_.GetHashCode()) +
				wordIndex_.GetHashCode();
		}

		public string PartNumber
		{
			get{ return partNumber_;}
		}
	}
}
