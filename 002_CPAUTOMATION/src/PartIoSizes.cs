namespace Ixbeza.IEC61131.Automation
{
    /// <summary>
    /// Size of a part's digital and analogic inputs and outputs 
    /// </summary>
    public class PartIoSizes
    {
        private int digitalInputs_;
        private int digitalOutputs_;
        private int analogInputs_;
        private int analogOutputs_;

        /// <summary>
        /// Constructor for feedback devices.
        /// </summary>
        /// <param name="inputs">The device's number of inputs (bytes).</param>
        /// <param name="outputs">The device's number of outputs (bytes).</param>
        public PartIoSizes(int inputs, int outputs)
        {
            digitalInputs_ = inputs;
            digitalOutputs_ = outputs;
        }

        /// <summary>
        /// Standard constructor.
        /// </summary>
        /// <param name="digitalInputs">The device's number of digital inputs (bytes).</param>
        /// <param name="digitalOutputs">The device's number of digital outputs (bytes).</param>
        /// <param name="analogInputs">The device's number of analog inputs (bits).</param>
        /// <param name="analogOutputs">The device's number of analog outputs (bits).</param>
        public PartIoSizes(int digitalInputs, int digitalOutputs,
                           int analogInputs, int analogOutputs)
        {
            digitalInputs_ = digitalInputs;
            digitalOutputs_ = digitalOutputs;
            analogInputs_ = analogInputs;
            analogOutputs_ = analogOutputs;
        }

        /// <summary>
        /// The total number of inputs
        /// </summary>
        public int Inputs
        {
            get
            {
                return digitalInputs_;
            }
        }

        /// <summary>
        /// The total number of outputs
        /// </summary>
        public int Outputs
        {
            get
            {
                return digitalOutputs_;
            }
        }

        /// <summary>
        /// The number of digital inputs.
        /// </summary>
        public int DigitalInputs
        {
            get
            {
                return digitalInputs_;
            }
        }

        /// <summary>
        /// The number of digital outputs.
        /// </summary>
        public int DigitalOutputs
        {
            get
            {
                return digitalOutputs_;
            }
        }

        /// <summary>
        /// The number of analog inputs.
        /// </summary>
        public int AnalogInputs
        {
            get
            {
                return analogInputs_;
            }
        }

        /// <summary>
        /// The number of analog outputs.
        /// </summary>
        public int AnalogOutputs
        {
            get
            {
                return analogOutputs_;
            }
        }
    }
}
