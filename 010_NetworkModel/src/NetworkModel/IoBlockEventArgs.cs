/*
 * Carries one IO block change: the block id, mask and IoType, plus either an integer value or an
 * analog value. Which value is filled depends on the constructor used; the other stays 0.
 */
using System;

namespace Ixbeza.IEC61131.NetworkModel {
    public class IoBlockEventArgs : EventArgs {
        private ulong id_;
        private ulong val_;
        private ulong mask_;
        private IoType ioType_;
        private double analogVal_;

        public IoBlockEventArgs(ulong id, ulong val, ulong mask, IoType type) {
            id_ = id;
            val_ = val;
            mask_ = mask;
            ioType_ = type;
        }

        /// <summary>
        /// This constructor is chosen when val is a double, so Val reads 0. A ulong argument
        /// selects the other constructor and leaves AnalogVal at 0.0.
        /// </summary>
        public IoBlockEventArgs(ulong id, double val, ulong mask, IoType type) {
            id_ = id;
            analogVal_ = val;
            mask_ = mask;
            ioType_ = type;
        }
        
        public ulong Id {
            get {
                return id_;
            }
        }

        public ulong Val {
            get {
                return val_;
            }
        }

        public double AnalogVal {
            get {
                return analogVal_;
            }
        }

        public ulong Mask {
            get {
                return mask_;
            }
        }

        public IoType Type {
            get {
                return ioType_;
            }
        }
    }
}
