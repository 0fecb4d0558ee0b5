/*
 * Carries an EIP configuration assembly instance: the base class keeps the type, instance and
 * size, and this class adds an optional data string.
 */
namespace Ixbeza.IEC61131.MelneNoProject
{
    public class EipConfigInstanceData : EipInstanceData
    {
        private string optionalData_;
        public EipConfigInstanceData(string assemblyType,
                                     ushort instance,
                                     ushort dataSize,
                                     string optionalData) : base(assemblyType, instance, dataSize)
        {
            // Stored as given, with no check, so it may be null or empty; the setter can replace
            // it later.
            optionalData_ = optionalData;
        }

        public string OptionalData
        {
            get { return optionalData_; }
            set { optionalData_ = value; }
        }
    }
}
