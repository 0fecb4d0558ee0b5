/*
 * Exception that carries an integer limit, set at construction and read back through Limit.
 */
using System;

namespace Ixbeza.IEC61131.NetworkModel
{
    public class OverDeviceLimitException : Exception
    {
        private int limit_;

        public OverDeviceLimitException(int limit) : base()
        {
            limit_ = limit;
        }

        public int Limit
        {
            get { return limit_; }
        }
    }
}
