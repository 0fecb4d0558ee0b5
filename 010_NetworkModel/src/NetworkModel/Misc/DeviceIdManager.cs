namespace Ixbeza.IEC61131.NetworkModel
{
    public class DeviceIdManager
    {
        // Project wide ID manager for all network nodes
        private ushort idNumber_ = 0xFFFF;

        /// <summary>
        /// Gets the current id.
        /// </summary>
        /// <returns></returns>
        public ushort GetCurrentId()
        {
            return idNumber_;
        }

        /// <summary>
        /// Gets the next id.
        /// </summary>
        /// <returns></returns>
        public ushort GetNextId()
        {
            idNumber_--;
            return idNumber_;
        }

        /// <summary>
        /// Sets the beginning id.
        /// </summary>
        /// <param name="id">The id.</param>
        public void SetBeginningId(ushort id)
        {
            idNumber_ = id;
        }
    }
}
