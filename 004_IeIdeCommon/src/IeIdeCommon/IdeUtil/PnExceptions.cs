/*
 * Exceptions for failed servo parameter access. Each carries the axis name and, when known, the
 * parameter id, property number and value. The write variant adds a WriteToRAM flag, and the read
 * variant fills the value with "-----". No constructor passes a message, so Message is the base
 * Exception default.
 */
using System;

namespace Ixbeza.IEC61131.IdeUtil
{
    public class PnException : System.Exception
    {
        private string axisName_ = "";
        private ulong pnId_;
        private string propNum_ = "";
        private string pnValue_ = "";
        
        public PnException(string axisName, ulong pnId, string propNum, string pnValue)
        {
                axisName_ = axisName;
                pnId_ = pnId;
                propNum_ = propNum;
                pnValue_ = pnValue;
        }

        /// <summary>
        /// Axis-only form: PnId stays 0, and PropNum and PnValue stay empty.
        /// </summary>
        public PnException(string axisName)
        {
            axisName_ = axisName;
        }  

        public string AxisName
        {
            get
            {
                return axisName_;
            }
        }
        
        public UInt64 PnId
        {
            get
            {
                return pnId_;
            }
        }
        
        public string PropNum
        {
            get
            {
                return propNum_;
            }
        }

        public string PnValue
        {
            get
            {
                return pnValue_;
            }
        }
    }


    public class WritePnFailedException : PnException
    {
        /// <summary>
        /// Records which write target failed, as given by the caller.
        /// </summary>
        private bool writeToRAM_;

        public WritePnFailedException(bool writeToRAM, string axisName, ulong pnId, string propNum, string pnValue)
            : base(axisName, pnId, propNum, pnValue)
        {
            writeToRAM_ = writeToRAM;
        }

        public WritePnFailedException(bool writeToRAM, string axisName)
            : base(axisName)
        {
            writeToRAM_ = writeToRAM;
        }

        public bool WriteToRAM
        {
            get
            {
                return writeToRAM_;
            }
        }
    }


    public class ReadPnFailedException : PnException
    {
        /// <summary>
        /// The value is fixed to "-----" because a failed read has none.
        /// </summary>
        public ReadPnFailedException(string axisName, ulong pnId, string propNum)
            : base(axisName, pnId, propNum, "-----")
        {
        }

        public ReadPnFailedException(string axisName)
            : base(axisName)
        {
        }
    }
}
