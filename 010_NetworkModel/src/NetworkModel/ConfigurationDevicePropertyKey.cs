namespace Ixbeza.IEC61131.NetworkModel
{
    /// <summary>
    /// Helper class to hold part number and property number as the key in a 
    /// list.  
    /// </summary>
    internal class ConfigurationDevicePropertyKey
    {
        private string partNumber_;
        private int propertyNumber_;

        public ConfigurationDevicePropertyKey(string partNumber, int propertyNumber)
        {
            partNumber_ = partNumber;
            propertyNumber_ = propertyNumber;
        }

        public string PartNumber
        {
            get { return partNumber_; }
        }

        public int PropertyNumber
        {
            get { return propertyNumber_; }
        }
        
    }
}
