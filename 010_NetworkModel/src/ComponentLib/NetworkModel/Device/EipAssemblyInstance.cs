/*
 * Holds the editable settings of one assembly instance and exposes its id through IDeviceIoBlock.
 * The constructor gives every setting a default, and after that each property reads and writes its
 * field directly with no validation. Equals and GetHashCode work on the setting values but leave
 * out the id and IoGroup, so two instances with different ids can compare equal.
 */
using System;

namespace Ixbeza.IEC61131.NetworkModel
{
    public class EipAssemblyInstance : IDeviceIoBlock
    {
        /// <summary>
        /// Fixed at construction; only a getter exposes it.
        /// </summary>
        private ulong id_;
        private string assemblyType_;
        private ushort instanceNum_;
        private ushort size_;
        private ulong updateRate_;
        /// <summary>
        /// These connection settings are plain strings, and nothing limits them to the default
        /// words the constructor uses.
        /// </summary>
        string ownership_;
        string priority_;
        string connectionType_;
        bool useRunIdle_;
        string ioGroup_;
        string optionalData_;

        /// <summary>
        /// Defaults are instance number 1, size and update rate 0, exclusive ownership, low
        /// priority, a point-to-point connection, run/idle off, and empty IoGroup and OptionalData.
        /// </summary>
        public EipAssemblyInstance(ulong id, string assemblyType)
        {
            id_ = id;
            assemblyType_ = assemblyType;
            instanceNum_ = 1;
            size_ = 0;
            updateRate_ = 0;
            ownership_ = "exclusive";
            priority_ = "low";
            connectionType_ = "pointToPoint";
            useRunIdle_ = false;
            ioGroup_ = "";
            optionalData_ = "";
        }

        public ulong Id
        {
            get
            {
                return id_;
            }
        }

        /// <summary>
        /// Not part of Equals or GetHashCode, so changing it does not affect equality.
        /// </summary>
        public string IoGroup
        {
            get
            {
                return ioGroup_;
            }
            set
            {
                ioGroup_ = value;
            }
        }

        public string AssemblyType
        {
            get
            {
                return assemblyType_;
            }
            set
            {
                assemblyType_ = value;
            }
        }

        public ushort InstanceNum
        {
            get
            {
                return instanceNum_;
            }
            set
            {
                instanceNum_ = value;
            }
        }

        public ushort Size
        {
            get
            {
                return size_;
            }
            set
            {
                size_ = value;
            }
        }

        public ulong UpdateRate
        {
            get
            {
                return updateRate_;
            }
            set
            {
                updateRate_ = value;
            }
        }
        public string Ownership
        {
            get
            {
                return ownership_;
            }
            set
            {
                ownership_ = value;
            }
        }
        public string Priority
        {
            get
            {
                return priority_;
            }
            set
            {
                priority_ = value;
            }
        }
        public string ConnectionType
        {
            get
            {
                return connectionType_;
            }
            set
            {
                connectionType_ = value;
            }
        }
        public bool UseRunIdle
        {
            get
            {
                return useRunIdle_;
            }
            set
            {
                useRunIdle_ = value;
            }
        }
        public string OptionalData
        {
            get
            {
                return optionalData_;
            }
            set
            {
                optionalData_ = value;
            }
        }

        /// <summary>
        /// Calls Equals on each of this instance's string fields, so every string setting must be
        /// non-null or this throws NullReferenceException; the other object's values are read
        /// through its properties.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (!(obj is EipAssemblyInstance))
            {
                return false;
            }
            EipAssemblyInstance o = (EipAssemblyInstance)obj;
            return connectionType_.Equals(o.ConnectionType) && priority_.Equals(o.Priority) &&
                ownership_.Equals(o.Ownership) && useRunIdle_.Equals(o.UseRunIdle) &&
                updateRate_.Equals(o.UpdateRate) && size_.Equals(o.Size) &&
                instanceNum_.Equals(o.InstanceNum) && assemblyType_.Equals(o.AssemblyType) &&
                optionalData_.Equals(o.OptionalData);
        }

        /// <summary>
        /// Adds 17 times each field's hash to 29, over the same fields that Equals uses, so equal
        /// instances get equal hashes; a null string field makes this throw as well.
        /// </summary>
        public override int GetHashCode()
        {
            int hash = 29;
            return hash + instanceNum_.GetHashCode() * 17 + assemblyType_.GetHashCode() * 17 +
                size_.GetHashCode() * 17 + updateRate_.GetHashCode() * 17 + ownership_.GetHashCode() * 17 +
                priority_.GetHashCode() * 17 + connectionType_.GetHashCode() * 17 +
                useRunIdle_.GetHashCode() * 17 + optionalData_.GetHashCode() * 17;
        }
    }
}
