/*
 * Keeps two process-wide counters, one for analog inputs and one for outputs, that hand out
 * sequential ids. SetBeginningId seeds a counter and GetNextId pre-increments it, so after seeding
 * with 5 the next id is 6.
 */
using System;

namespace Ixbeza.IEC61131.NetworkModel
{
	public static class AnalogDeviceIdManager
	{
		static private UInt16 inputIdNumber_;
		static private UInt16 outputIdNumber_;

		static public UInt16 GetCurrentId(bool isInput)
		{
			if (isInput)
			{
				return inputIdNumber_;
			}
			return outputIdNumber_;
		}

		static public UInt16 GetNextId(bool isInput)
		{
			if (isInput)
			{
				return ++inputIdNumber_;
			}
			return ++outputIdNumber_;
		}

		static public void SetBeginningId(bool isInput, UInt16 id)
		{
			if (isInput)
			{
				inputIdNumber_ = id;
			}
			else
			{
				outputIdNumber_ = id;
			}

		}
	}
}
