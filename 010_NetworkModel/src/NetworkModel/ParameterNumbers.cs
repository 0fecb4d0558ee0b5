/*
 * Maps named device parameters to the string identifiers used to look them up, such as the
 * AxisNumber lookup in AxisConstants.GetNextAxisNumber. Each identifier is a private constant
 * exposed through a read-only static property. Because of this, callers in other assemblies read
 * the value at run time instead of compiling in their own copy. Declaration order does not follow
 * numeric order, and no two non-empty values repeat.
 */
namespace Ixbeza.IEC61131.NetworkModel {

    /// <summary>
    /// Has no state beyond constants and no setters, so the mapping cannot change at run time.
    /// </summary>
    public static class ParameterNumbers {
        /// <summary>
        /// The values from here to driveType_ run from 1000 to 1048 and are declared in ascending
        /// order, unlike the later groups.
        /// </summary>
        private const string actualPosition_ = "1000";
        private const string actualVelocity_ = "1001";
        private const string positionError_ = "1002";
        private const string actualTorque_ = "1004";
        private const string loadType_ = "1007";
        private const string feedConstant_ = "1008";
        private const string axisName_ = "1009";
		private const string userUnits_ = "1013";
        private const string outputRatio_ = "1015";
        private const string nodeNum_ = "1018";
        private const string amplifierModel_ = "1019";
        private const string moterPartNumber_ = "1023";
        private const string networkNum_ = "1028";
        private const string axisNum_ = "1031";
        private const string machineCycle_ = "1033";
        private const string inputRatio_ = "1034";
        private const string encoderResolution_ = "1047";
        private const string driveType_ = "1048";
		/// <summary>
		/// IpAddress through ResourceIndex take five consecutive values, 2005 to 2009.
		/// </summary>
		private const string ipAddress_ = "2005";
		private const string subnetMask_ = "2006";
		private const string defaultGateway_ = "2007";
		private const string hostName_ = "2008";
		private const string resourceIndex_ = "2009";
		private const string positionScale_ = "";
        /// <summary>
        /// Version's value, 1020, falls among the first group's values even though it is declared
        /// here.
        /// </summary>
        private const string version_ = "1020";
        /// <summary>
        /// These five take 2010 to 2014 but are declared out of numeric order, so check values
        /// rather than positions when adding one.
        /// </summary>
        private const string hardwareProfileModel_ = "2013";
        private const string controllerFirmwareVersion_ = "2011";
        private const string controllerFirmwareModel_ = "2010";
        private const string servoNetModel_ = "2012";
        private const string cpuModel_ = "2014";
        /// <summary>
        /// The reverse limit's value is one below the forward limit's, even though forward is
        /// declared first.
        /// </summary>
        private const string forwardPosLimit_ = "1201";
        private const string reversePosLimit_ = "1200";
        /// <summary>
        /// The last four form two pairs of adjacent values, 1300/1301 and 1310/1311.
        /// </summary>
        private const string mavFilterEnable_ = "1300";
        private const string mavFilterTimeConst_ = "1301";
        private const string vffEnabled_ = "1310";
        private const string accfilValue_ = "1311";

        public static string FeedConstant {
            get {
                return feedConstant_;
            }
        }
        
        public static string InputRatio {
            get {
                return inputRatio_;
            }
        }
        
        public static string OutputRatio {
            get {
                return outputRatio_;
            }
        }
        
        public static string MachineCycle {
            get {
                return machineCycle_;
            }
        }
        public static string PositionScale {
            get {
				return positionScale_;
            }
        }
        
        public static string LoadType {
            get {
                return loadType_;
            }
        }
        
        public static string DriveType {
            get {
                return driveType_;
            }
        }
                
        public static string AxisName {
            get {
                return axisName_;
            }
        }

        /// <summary>
        /// AxisConstants.GetNextAxisNumber reads this identifier from every node in its list to
        /// find which axis numbers are taken. Changing the value changes which numbers that method
        /// treats as used.
        /// </summary>
        public static string AxisNumber {
            get {
                return axisNum_;
            }
        }

        public static string UserUnits {
            get {
                return userUnits_;
            }
        }

        public static string NodeNumber {
            get {
                return nodeNum_;
            }
        }

        public static string NetworkNumber {
            get {
                return networkNum_;
            }
        }
        
        public static string PositionError {
            get {
                return positionError_;
            }
        }

        public static string ActualPosition {
            get {
                return actualPosition_;
            }
        }

        public static string ActualVelocity {
            get {
                return actualVelocity_;
            }
        }
        
        public static string ActualTorque {
            get {
                return actualTorque_;
            }
        }
        
        public static string EncoderResolution {
            get {
                return encoderResolution_;
            }
        }
        
        public static string Version {
            get {
                return version_;
            }
        }

        public static string AmplifierModel {
            get {
                return amplifierModel_;
            }
        }

        public static string MotorPartNumber {
            get {
                return moterPartNumber_;
            }
        }
				
        public static string IpAddress {
            get {
                return ipAddress_;
            }
        }
        
        public static string SubnetMask {
            get {
                return subnetMask_;
            }
        }
        
        public static string DefaultGateway {
            get {
                return defaultGateway_;
            }
        }
        
        public static string HostName {
            get {
                return hostName_;
            }
        }
        
        public static string ResourceIndex {
            get {
                return resourceIndex_;
            }
        }

		public static string HardwareProfileModel {
			get {
				return hardwareProfileModel_;
			}
		}
        
        public static string ControllerFirmwareVersion {
            get {
                return controllerFirmwareVersion_;
            }
        }
        
        public static string ControllerFirmwareModel {
            get {
                return controllerFirmwareModel_;
            }
        }

		public static string ServoNetModel {
			get {
				return servoNetModel_;
			}
		}

		public static string CPUModel {
			get {
				return cpuModel_;
			}
		}

        public static string ForwardPositionLimit {
            get {
                return forwardPosLimit_;
            }
        }
       
        public static string ReversePositionLimit {
            get {
                return reversePosLimit_;
            }
        }
       
        public static string MAVFilterEnable {
            get {
                return mavFilterEnable_;
            }
        }

        public static string MAVFilterTimeConst {
            get {
                return mavFilterTimeConst_;
            }
        }
        
        public static string VFFEnabled {
            get {
                return vffEnabled_;
            }
        }
        
        public static string ACCFILValue {
            get {
                return accfilValue_;
            }
        }
    }
}
