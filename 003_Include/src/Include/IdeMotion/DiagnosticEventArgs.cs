using System;

namespace Ixbeza.IEC61131.IdeMotion
{
    /// <summary>
    /// Class that holds all Diagnostic info
    /// </summary>
    public class DiagnosticEventArgs : EventArgs
    {
        private ulong bytesFree_;
        private ulong bytesUsed_;
        private int percentFree_;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="free">number of free bytes</param>
        /// <param name="total">total number of bytes</param>
        public DiagnosticEventArgs(ulong free, ulong total)
        {
            bytesFree_ = free;
            bytesUsed_ = total - free;

            //calculate percentage
            double percentFree = (double)free / (double)total;

            percentFree_ = (int)(System.Math.Round(percentFree, 2) * 100);
        }

        /// <summary>
        /// Gets the number of free bytes
        /// </summary>
        public ulong BytesFree
        {
            get { return bytesFree_; }
        }

        /// <summary>
        /// Gets the number of used bytes
        /// </summary>
        public ulong BytesUsed
        {
            get { return bytesUsed_; }
        }

        /// <summary>
        /// Gets the percentage of free bytes
        /// </summary>
        public int PercentFree
        {
            get { return percentFree_; }
        }
    }
}

namespace Ixbeza.IEC61131.IdeMotion.Communication
{
    /// <summary>
    /// EventHandler for a Controller Diagnostic event
    /// </summary>
    public delegate void DiagnosticsChangedEventHandler(object sender, DiagnosticEventArgs e);
}
