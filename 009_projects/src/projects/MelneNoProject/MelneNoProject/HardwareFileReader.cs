/*
 * Abstract reader for an existing hardware configuration file, which the base constructor loads;
 * subclasses turn its XML into controller, servo network, I/O node, servo and card records.
 */
using System.Collections.Generic;

namespace Ixbeza.IEC61131.MelneNoProject
{
	public abstract class HardwareFileReader : ConfigFileAccessor
	{

		public abstract ControllerData ReadControllerData();
		
		public abstract string ReadServoNetworkName();
		
        public HardwareFileReader(string fileName)
            :
            base(fileName, false)
		{
		}
		
        public abstract List<MLinkIoData> ReadMLinkIONodes();
		
        public abstract List<HardwareServoData> ReadServoNodes();
		
        public abstract List<CardData> ReadCards();
	}
}
