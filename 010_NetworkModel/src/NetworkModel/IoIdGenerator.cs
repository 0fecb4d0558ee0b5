/*
 * Hands out sequential I/O ids from separate counters for each input/output and analog/digital
 * pairing. The counters live in a dictionary supplied by the caller and are advanced in place.
 */
using System;
using System.Collections.Generic;

namespace Ixbeza.IEC61131.NetworkModel
{
    public class IoIdGenerator
    {
        public class IoHashKey
        {
            public bool Input;
            public bool Analog;

            public IoHashKey(bool input, bool analog)
            {
                this.Analog = analog;
                this.Input = input;
            }

            public override bool Equals(Object obj)
            {
                if (obj is IoHashKey)
                {
                    IoHashKey test = (IoHashKey)obj;
                    return this.Analog.Equals(test.Analog) && this.Input.Equals(test.Input);
                }
                else
                {
                    return false;
                }
            }

            public override int GetHashCode()
            {
                // Both flags use the same multiplier, so (true, false) and (false, true) get the
                // same hash; Equals still tells them apart.
                return 29 + this.Input.GetHashCode() * 17 + this.Analog.GetHashCode() * 17;
            }
        }

        Dictionary<IoHashKey, ulong> nextIdHash_;

        public IoIdGenerator(Dictionary<IoHashKey, ulong> hash)
        {
            nextIdHash_ = hash;
        }

        public ulong GenerateValidId(IPartIoBlock block)
        {
            return GenerateValidId(block.Input, block.Analog);
        }

        public ulong GenerateValidId(bool input, bool analog)
        {
            IoHashKey key = new IoHashKey(input, analog);
            // The post-increment returns the stored value and then saves it plus one, e.g. 5 is
            // returned and 6 is stored. A pairing missing from the dictionary throws
            // KeyNotFoundException.
            return nextIdHash_[key]++;
        }
    }
}
