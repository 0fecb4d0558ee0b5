using System.Collections.Generic;

namespace Ixbeza.IEC61131.NetworkModel
{
    /// <summary>
    /// This class implements the IPartIo interface.
    /// </summary>
    public class PartIo : IPartIo
    {
        //List of blocks, that can be applied to a device.
        private List<IPartIoBlock> blockList_;
        
        //The number of configured io blocks added
        private int configuredInBlocks_;
        /// <summary>
        /// Extra output blocks, counted the same way as configuredInBlocks_.
        /// </summary>
        private int configuredOutBlocks_;
        /// <summary>
        /// These are governed by analog inputs and outputs
        /// in part table
        /// </summary>
        private int inBlockSize_;
        /// <summary>
        /// Output counterpart of inBlockSize_, in the same bits or bytes unit.
        /// </summary>
        private int outBlockSize_;

        /// <summary>
        /// This constructor is internal to ensure it is made by the factory
        /// </summary>
        /// <param name="blockList">The list blocks for io</param>
        /// <param name="configuredInBlocks">The additional blocks based on io</param>
        /// <param name="configuredOutBlocks">The addition blocks based on io</param>
        /// <param name="inBlockSize">The number of bits/bytes in an input block</param>
        /// <param name="outBlockSize">The mumber of bits/bytes in an output block</param>
        internal PartIo(List<IPartIoBlock> blockList, int configuredInBlocks,
            int configuredOutBlocks, int inBlockSize, int outBlockSize)
        {
            // The list is kept by reference, not copied. Later changes made by the caller or
            // through PartIoList are visible to GetPartIoBlocks.
            blockList_ = blockList;
            configuredInBlocks_ = configuredInBlocks;
            configuredOutBlocks_ = configuredOutBlocks;
            inBlockSize_ = inBlockSize;
            outBlockSize_ = outBlockSize;
        }

        /// <returns>The list of IPartIoBlocks associated
        /// with this part</returns>
        public IEnumerator<IPartIoBlock> GetPartIoBlocks()
        {
            // Modifying the list while this enumerator is in use makes List<T> throw
            // InvalidOperationException.
            return blockList_.GetEnumerator();
        }

        /// <value>See base method description</value>
        internal List<IPartIoBlock> PartIoList
        {
            // Returns the stored list itself, so internal callers can add or remove blocks in
            // place.
            get
            {
                return blockList_;
            }
        }

        #region Accessors
        /// <value>See base method description</value>
        public int AdditionalConfiguredInputBlocks
        {
            get { return configuredInBlocks_; }
        }
        /// <value>See base method description</value>
        public int AdditionalConfiguredOutputBlocks
        {
            get { return configuredOutBlocks_; }
        }
        /// <value>See base method description</value>
        public int InBlockSize
        {
            get { return inBlockSize_; }
        }
        /// <value>See base method description</value>
        public int OutBlockSize
        {
            get { return outBlockSize_; }
        }
        #endregion
    }
}
