/*
 * Holds one assembly instance as an assembly type string, an instance number and a data size, the
 * last two 16-bit unsigned; values are stored unchecked and are read-only from outside.
 */
namespace Ixbeza.IEC61131.MelneNoProject
{
    public class EipInstanceData
    {
        protected string assemblyType_;
        protected ushort dataSize_;
        protected ushort instance_;

        public EipInstanceData(string assemblyType, ushort instance, ushort dataSize)
        {
            assemblyType_ = assemblyType;
            dataSize_ = dataSize;
            instance_ = instance;
        }

        public string AssemblyType
        {
            get { return assemblyType_; }
        }

        public ushort DataSize
        {
            get { return dataSize_; }
        }

        public ushort Instance
        {
            get { return instance_; }
        }
    }

}
