using System.Collections.Generic;

namespace Ixbeza.IEC61131.IdeMotion
{
    /// <summary>
    /// IO manager for offline (Null) network connection type.
    /// </summary>
    public class NullIdeIoManager : IdeIoManager, IIoEvents
    {
        Dictionary<ulong, double> currentAnalogValueHash_ = new Dictionary<ulong,double>();

        #region Events
        private event DigitalInputStateChangedEventHandler _digitalInputStateChanged;
        public event DigitalInputStateChangedEventHandler DigitalInputStateChanged
        {
            add
            {
                _digitalInputStateChanged += value;
            }
            remove
            {
                _digitalInputStateChanged -= value;
            }
        }
        private event DigitalOutputStateChangedEventHandler _digitalOutputStateChanged;
        public event DigitalOutputStateChangedEventHandler DigitalOutputStateChanged
        {
            add
            {
                _digitalOutputStateChanged += value;
            }
            remove
            {
                _digitalOutputStateChanged -= value;
            }
        }
        private event LedStateChangedEventHandler _ledStateChanged;
        public event LedStateChangedEventHandler LedStateChanged
        {
            add
            {
                _ledStateChanged += value;
            }
            remove
            {
                _ledStateChanged -= value;
            }
        }
        #endregion

        public override ulong GetLedBlockValue(ulong id)
        {
            return 0;
        }

        public override void ResubscribeToEvents()
        {
            // NOTE: nothing to do in off line mode
        }

        public override void SubscribeToEvents(ulong[,] inputs, ulong[,] outputs)
        {
            // NOTE: nothing to do in off line mode
        }

        public override void UnsubscribeToEvents()
        {
            // NOTE: nothing to do in off line mode
        }

        public override void UnsubscribeToEvents(ulong[,] inputs, ulong[,] outputs)
        {
            // NOTE: nothing to do in off line mode
        }

        /// <summary>
        /// Retrieves a list of the board and block addresses of all IO that the IDE controls
        /// </summary>
        public override ulong[,] GetIoList()
        {
            return null;
        }


        #region Accessors
        public override ulong GetDigitalInputBlockValue(ulong id)
        {
            return 0;
        }

        public override ulong GetDigitalOutputBlockValue(ulong id)
        {
            return 0;
        }

        public override double GetAnalogInputBlockValue(ulong id)
        {
            return 0;
        }

        public override double GetAnalogOutputBlockValue(ulong id)
        {
            return 0;
        }

        #endregion

        #region Mutators
        public override void SetDigitalOutputBlockValue(ulong id, ulong val, ulong mask)
        {
            // NOTE: nothing to do in off line mode
        }

        public override ulong GetDigitalIoBlockValue(ulong id, bool input)
        {
            return 0;
        }

        public override double GetAnalogIoBlockValue(ulong id, bool input)
        {
            return 0;
        }

        public override Dictionary<ulong, double> GetAnalogInputHash()
        {
            return currentAnalogValueHash_;
        }

        public override Dictionary<ulong, double> GetAnalogOutputHash()
        {
            return currentAnalogValueHash_;
        }


        #endregion

        public override void UnsubscribeAnalogToEvents()
        {
            // NOTE: nothing to do in off line mode
        }

        public override void SubscribeAnalogToEvents()
        {
            // NOTE: nothing to do in off line mode
        }

        public override void SetAnalogOutputValue(ulong id, double val)
        {
            // NOTE: nothing to do in off line mode
        }

        public override void SubscribeToLedEvents(ulong id, ulong mask)
        {
            // NOTE: nothing to do in off line mode
        }

        public override void UnsubscribeToLedEvents(ulong id, ulong mask)
        {
            // NOTE: nothing to do in off line mode
        }
    }
}
