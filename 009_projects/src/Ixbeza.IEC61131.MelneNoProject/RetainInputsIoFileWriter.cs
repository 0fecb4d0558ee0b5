using Ixbeza.IEC61131.IdeUtil;

namespace Ixbeza.IEC61131.MelneNoProject
{
    /// <summary>
    /// Writes the IO configuration for firmware that retains Modbus inputs
    /// </summary>
    public class RetainInputsIoFileWriter : VersionSpecificIoFileWriter
    {
        public RetainInputsIoFileWriter( string fileName )
            : base( fileName )
        {
            version_ = ProductVersionFactory.GetProductVersion( VersionNumbers.Firmware.RetainModbusInputs );
            modbusWriter_ = new RetainInputsModbusIoFileWriter( xmlDocument_, version_ );
        }
    }

    /// <summary>
    /// Reads the IO configuration for firmware that retains Modbus inputs
    /// </summary>
    public class RetainInputsIoFileReader : BasicIoFileReader
    {
        public RetainInputsIoFileReader( string fileName )
            : base( fileName )
        {
            modbusReader_ = new RetainInputModbusIoFileReader( xmlDocument_ );
            version_ = ProductVersionFactory.GetProductVersion( VersionNumbers.Firmware.RetainModbusInputs );
        }
    }
}
