/*
 * Extends the assembly instance record with the connection settings of an I/O instance: the Rpi
 * value, the ownership, priority and connection type strings, and the UseRunIdle flag. Each value
 * is stored as given and exposed through a getter only, while the base constructor keeps type,
 * instance and size.
 */
namespace Ixbeza.IEC61131.MelneNoProject
{
    public class EipIoInstanceData : EipInstanceData
    {
        private ulong rpi_;
        private string ownership_;
        private string priority_;
        private string connectionType_;
        private bool useRunIdle_;

        public EipIoInstanceData(string assemblyType, ushort instance, ushort dataSize, 
            ulong rpi, string ownership, string priority, string connectionType,
			bool useRunIdle)
            : base(assemblyType, instance, dataSize)
        {
            rpi_ = rpi;
            ownership_ = ownership;
            priority_ = priority;
            connectionType_ = connectionType;
            useRunIdle_ = useRunIdle;
        }

        public ulong Rpi
        {
            get { return rpi_; }
        }

        public string Ownership
        {
            get { return ownership_; }
        }

        public string Priority
        {
            get { return priority_; }
        }

        public string ConnectionType
        {
            get { return connectionType_; }
        }

		public bool UseRunIdle
        {
            get { return useRunIdle_; }
		}
    }

}
