using System;
using System.Collections.Generic;
using System.Linq;
using Ixbeza.IEC61131.IdeUtil;

namespace Ixbeza.IEC61131.MelneNoProject
{
    /// <summary>
    /// Class used to validate that a project can accept the DiscoEIO and DiscoHardware.xml contents,
    /// specifically covering the aspect of the project needing to know the part numbers of cards,
    /// servos on the DiscoMP.
    /// </summary>
    public class DiscoValidator
    {
        #region Creation

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="firmwareVersion">Version of Disco Firmware, required to parse config files</param>
        /// <param name="discoDirectory">Full path to Discovered config files ( hardware.xml )</param>
        public DiscoValidator(ProductVersion firmwareVersion, string discoDirectory)
        {
            try
            {
                discoHardwareReader_ = SerializationManagerFactory.GetHardwareReader(firmwareVersion, discoDirectory + "\\" + ConfigFilesConstants.HardwareXml);
            }
            catch
            {
                throw new DiscoInfernalException();
            }
        }

        #endregion

        #region Interface Data
        /// <summary>
        /// Tell us true / false if the project matches up with the Disco.  False means something is wrong,
        /// and should be logged.
        /// </summary>
        /// <param name="directory">Project's path that we are checking ( project\io\hardware.xml )</param>
        /// <param name="identifier">Used to turn off hardware checking.  For example ignore revision firmware / firmware model, etc. </param>
        /// <returns></returns>
        public bool ValidateProject( string directory, MaskedPartIdentifier identifier )
        {
            return ValidateProject(SerializationManagerFactory.GetHardwareReader(directory), identifier);
        }

        /// <summary>
        /// Tell us true / false if the project matches up with the Disco.  False means something is wrong,
        /// and should be logged.
        /// </summary>
        /// <param name="hardwareReader">HardwareFileReader class for the current project</param>
        /// <param name="identifier">Used to turn off hardware checking.  For example ignore revision firmware / firmware model, etc. </param>
        /// <returns></returns>
        public bool ValidateProject( HardwareFileReader hardwareReader, MaskedPartIdentifier identifier )
        {
            controllerNotFoundList_.Clear();
            servoNotFoundList_.Clear();
            ioNodeNotFoundList_.Clear();
            cardNotFoundList_.Clear();
            List<HardwareServoData> discoServoList = discoHardwareReader_.ReadServoNodes();
            List<HardwareServoData> servoList = hardwareReader.ReadServoNodes();
            HardwareServoDataComparer servoComparer = new HardwareServoDataComparer( identifier );
            discoServoList.Sort(servoComparer);
            servoList.Sort(servoComparer);
            int result = -1;
            foreach( HardwareServoData servo in servoList )
            {
                result = discoServoList.BinarySearch( servo, servoComparer );
                if( result < 0 )
                {   // not found
                    servoNotFoundList_.Add( servo );
                }
            }

            List<MLinkIoData> discoIoList = discoHardwareReader_.ReadMLinkIONodes();
            List<MLinkIoData> ioList = hardwareReader.ReadMLinkIONodes();
            MLinkIoDataComparer ioComparer = new MLinkIoDataComparer();
            discoIoList.Sort(ioComparer);
            ioList.Sort(ioComparer);
            result = -1;
            foreach (MLinkIoData io in ioList)
            {
                result = discoIoList.BinarySearch( io, ioComparer );
                if (result < 0)
                {   // not found
                    ioNodeNotFoundList_.Add(io);
                }
            }

            List<CardData> discoCardList = discoHardwareReader_.ReadCards();
            List<CardData> cardList = hardwareReader.ReadCards();    
            CardDataComparer cardComparer = new CardDataComparer();
            discoCardList.Sort( cardComparer );
            cardList.Sort( cardComparer );
            result = -1;
            foreach( CardData card in cardList )
            {
                result = discoCardList.BinarySearch( card, cardComparer );
                if ( result < 0 )
                {   // not found
                    cardNotFoundList_.Add( card );
                }
            }

            ControllerData discoController = discoHardwareReader_.ReadControllerData();
            ControllerData controller = hardwareReader.ReadControllerData();
            // not sure if we need to check everything here
            if (discoController.FirmwareModel != controller.FirmwareModel)
            {
                controllerNotFoundList_.Add(controller);
            }

            if (cardNotFoundList_.Count > 0 || servoNotFoundList_.Count > 0 || ioNodeNotFoundList_.Count > 0 || controllerNotFoundList_.Count > 0)
            {
                return false;
            }
            else
            {
                return true;
            }
        }

        /// <summary>
        /// Validate a project against the discovered controller firmware
        /// </summary>
        /// <param name="directory">Full path to the project IO directory</param>
        /// <returns></returns>
        public bool ValidateController( string directory )
        {
            HardwareFileReader hardwareReader = SerializationManagerFactory.GetHardwareReader(directory);

            ControllerData discoController = discoHardwareReader_.ReadControllerData();
            ControllerData controller = hardwareReader.ReadControllerData();
            this.controllerNotFoundList_.Clear();
            // not sure if we need to check everything here
            if (discoController.FirmwareModel != controller.FirmwareModel )
            {
                this.controllerNotFoundList_.Add(controller);
                return false;
            }
            else
            {
                return true;
            }
        }

        /// <summary>
        /// Access our contents of the hardware file to get the servo tuning.
        /// </summary>
        /// <returns></returns>
        public List<HardwareServoData> GetServos()
        {
            return discoHardwareReader_.ReadServoNodes();
        }
        #endregion
        
        #region Interface Properties

        public List<CardData> MissingCards 
        {
            get { return cardNotFoundList_; }
        }

        public List<HardwareServoData> MissingServos
        {
            get { return servoNotFoundList_; }
        }

        public List<MLinkIoData> MissingIoNodes
        {
            get { return ioNodeNotFoundList_; }
        }

        public List<ControllerData> MissingControllers
        {
            get { return controllerNotFoundList_; }
        }
        #endregion

        #region Member data
        // Data read from the discovered Io\hardware.xml
        private HardwareFileReader discoHardwareReader_;

        // List of cards not found in the disco
        private List<CardData> cardNotFoundList_ = new List<CardData>();

        // List of servos not found in the disco
        private List<HardwareServoData> servoNotFoundList_ = new List<HardwareServoData>();

        // List of MLink IO not found in the disco
        private List<MLinkIoData> ioNodeNotFoundList_ = new List<MLinkIoData>();

        // List of controller not found in the disco
        private List<ControllerData> controllerNotFoundList_ = new List<ControllerData>();
        #endregion
    }
}
