using System.Text;
using ADELib;

namespace Ixbeza.IEC61131.IdeUtil
{
    public static class IoGroupNameBuilder
    {
        /// <summary>
        /// The prefix depends on the type string: ("MechatrolinkIO", 5, 2) gives "ML25",
        /// ("MechatrolinkServo", 3, x) gives "AX3", ("Module", 4, x) gives "MO4". EIPDevice,
        /// ModBusTCP and any other type string get no prefix, so ("EIPDevice", 7, x) gives just
        /// "7". The network number is only used for MechatrolinkIO.
        /// </summary>
        public static string BuildUniqueIdentifier(string deviceType, int id, int networkNumber)
        {
            string type = "";
            switch (deviceType)
            {
                case "EIPDevice":
                case "ModBusTCP":
                    break;
                case "MechatrolinkIO":
                    type = "ML" + networkNumber;
                    break;
                case "MechatrolinkServo":
                    type = "AX";
                    break;
                case "Module":
                    type = "MO";
                    break;
            }
            return type + id;
        }

        /// <summary>
        /// This function builds a unique identifier for the networkType.
        /// </summary>
        public static string BuildUniqueIdentifier(string deviceType, int id)
        {
            // Network 1 is fixed here, so ("MechatrolinkIO", 5) gives "ML15".
            return BuildUniqueIdentifier(deviceType, id, 1);
        }

        /// <summary>
        /// This function builds an ioGroup description to save to the .IEC file. 
        /// </summary>
        public static string BuildIoGroupDescription(string defaultName, string deviceId, AdeIoGroupAccessType groupAccessType)
        {
            // For example ("Axis", "3", input) gives "YEA Input Group <Axis> Node #3".
            return BuildNetworkDescription(defaultName, groupAccessType) + " Node #" + deviceId;
        }
        /// <summary>
        /// This function Builds the IoGroupName from the unique Identifier. 
        /// </summary>
        public static string BuildIoGroupName(string uniqueIdentifier, AdeIoGroupAccessType type)
        {
            StringBuilder sb = new StringBuilder();
            // Every access type other than input, not only output, gets the O prefix; input with
            // "AX3" gives "IAX3".
            if (type == AdeIoGroupAccessType.adeIgatInput)
            {
                sb.Append("I");
            }
            else
            {
                sb.Append("O");
            }
            sb.Append(uniqueIdentifier);
            return sb.ToString();
        }

        /// <summary>
        /// Same result as BuildIoGroupName with an input type, but no access type is needed: "MO4"
        /// gives "IMO4".
        /// </summary>
        public static string BuildInputGroupName(string uniqueIdentifier)
        {
            StringBuilder sb = new StringBuilder();
            sb.Append("I");
            sb.Append(uniqueIdentifier);
            return sb.ToString();
        }

        /// <summary>
        /// Same result as BuildIoGroupName with any non-input type: "MO4" gives "OMO4".
        /// </summary>
        public static string BuildOutputGroupName(string uniqueIdentifier)
        {
            StringBuilder sb = new StringBuilder();
            sb.Append("O");
            sb.Append(uniqueIdentifier);
            return sb.ToString();
        }

        /// <summary>
        /// This function builds a Network/IoGroup description to save to the .IEC file. 
        /// </summary>
        public static string BuildNetworkDescription(string defaultName, AdeIoGroupAccessType groupAccessType)
        {
            StringBuilder sb = new StringBuilder();
            sb.Append("YEA ");
            // As in BuildIoGroupName, any access type that isn't input is written as "Output";
            // ("Axis", input) gives "YEA Input Group <Axis>".
            if (groupAccessType == AdeIoGroupAccessType.adeIgatInput)
            {
                sb.Append("Input");
            }
            else
            {
                sb.Append("Output");
            }
            sb.Append(" Group ");
            sb.Append("<");
            sb.Append(defaultName);
            sb.Append(">");
            return sb.ToString();
        }

        public static string EipIoGroupName(int instance)
        {
            string io = "";
            // Instances 101 to 106 inclusive are outputs and every other number is an input: 101
            // gives "oEIP101", 106 gives "oEIP106", 100 and 107 give "iEIP100" and "iEIP107".
            if (instance >= 101 && instance <= 106)
            {
                io = "o";
            }
            else
            {
                io = "i";
            }
            return io + "EIP" + instance;
        }

        public static string ModbusIoGroupName(string type)
        {
            // Maps the five known Modbus area names to fixed group names; matching is
            // case-sensitive, and an unknown name yields an empty string, not an exception.
            switch (type)
            {
                case "coils":
                    return "iMBWCoil05";
                case "registers":
                    return "iMBWHR0616";
                case "registersWrite":
                    return "oMBWHR03";
                case "inputs":
                    return "oMBInputs02";
                case "inputRegisters":
                    return "oMBInReg04";
                default:
                    return "";
            }
       }
    }
}
