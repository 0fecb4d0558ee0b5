/*
 * An immutable record of an IO block that exists only in configuration: its id, word index,
 * direction and bit mask. DeviceNodeFactory.GenerateIoForDevice creates these with a mask of
 * 2^blockSize - 1.
 */
using System.Data.SqlServerCe;

namespace Ixbeza.IEC61131.NetworkModel {
    public class ConfiguredIoBlock : IDeviceIoBlock {
        private ulong id_;
        private int wordIndex_;
        /// <summary>
        /// The factory passes true for extra input blocks and false for extra output blocks.
        /// </summary>
        private bool input_;
        private ulong mask_;

        public ConfiguredIoBlock(ulong id, int wordIndex, bool input, ulong mask) {
            id_ = id;
            wordIndex_ = wordIndex;
            input_ = input;
            mask_ = mask;
        }

        public ulong Id {
            get {
                return id_;
            }
        }
        
        public int WordIndex {
            get {
                return wordIndex_;
            }
        }

        public bool Input {
            get {
                return input_;
            }
        }

        public ulong Mask {
            get {
                return mask_;
            }
        }
    }
}
