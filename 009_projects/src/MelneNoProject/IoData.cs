namespace Ixbeza.IEC61131.MelneNoProject
{
    /// <summary>
    /// Data for IO blocks.
    /// </summary>
    public class IoData
    {
        /// <summary>
        /// Only the analog constructor sets this to true. Objects built with the shorter
        /// constructor report false and keep Min and Max at 0. All fields are set only in the
        /// constructors, so an instance never changes after it is created.
        /// </summary>
        private bool analog_;
        private ulong mask_;
        private ulong id_;
        private bool input_;
        private int nodeId_;
        private int slotNumber_;
        private int wordIndex_;
        private double min_;
        private double max_;

        /// <summary>
        /// Creates a new analog IO object.
        /// </summary>
        /// <param name="mask">The bit mask.</param>
        /// <param name="id">the block id.</param>
        /// <param name="input">The block type.</param>
        /// <param name="nodeId">The MECHATROLINK-III node id.</param>
        /// <param name="slotNumber">The slot number.</param>
        /// <param name="wordIndex">The word index.</param>
        /// <param name="min">The minimum value.</param>
        /// <param name="max">The maximum value.</param>
        public IoData(ulong mask, ulong id, bool input, int nodeId, int slotNumber, int wordIndex,
            double min, double max)
            : this(mask, id, input, nodeId, slotNumber, wordIndex)
        {
            // The shared fields are set first by the chained constructor. The range is stored as
            // given, with no check on its order.
            min_ = min;
            max_ = max;
            analog_ = true;
        }

        /// <summary>
        /// Creates a new IO object.
        /// </summary>
        /// <param name="mask">The bit mask.</param>
        /// <param name="id">the block id.</param>
        /// <param name="input">The block type.</param>
        /// <param name="nodeId">The MECHATROLINK-III node id.</param>
        /// <param name="slotNumber">The slot number.</param>
        /// <param name="wordIndex">The word index.</param>
        public IoData(ulong mask, ulong id, bool input, int nodeId, int slotNumber, int wordIndex)
        {
            mask_ = mask;
            id_ = id;
            input_ = input;
            nodeId_ = nodeId;
            slotNumber_ = slotNumber;
            wordIndex_ = wordIndex;
        }

        /// <summary>
        /// The mask value.
        /// </summary>
        public ulong Mask
        {
            get { return mask_; }
        }
        /// <summary>
        /// The IO id.
        /// </summary>
        public ulong Id
        {
            get { return id_; }
        }
        /// <summary>
        /// Indication of input/output type.
        /// </summary>
        public bool Input
        {
            get { return input_; }
        }
        /// <summary>
        /// Indication of analog data.
        /// </summary>
        public bool Analog
        {
            get { return analog_; }
        }

        /// <summary>
        /// The node id.
        /// </summary>
        public int NodeId
        {
            get { return nodeId_; }
        }
        /// <summary>
        /// The slot number.
        /// </summary>
        public int SlotNumber
        {
            get { return slotNumber_; }
        }
        /// <summary>
        /// The word index.
        /// </summary>
        public int WordIndex
        {
            get { return wordIndex_; }
        }
        /// <summary>
        /// The minimum value.
        /// </summary>
        public double Min
        {
            get { return min_; }
        }
        /// <summary>
        /// The maximum value.
        /// </summary>
        public double Max
        {
            get { return max_; }
        }
    }
}
