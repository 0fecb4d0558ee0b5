namespace Ixbeza.IEC61131.IdeUtil
{
    /// <summary>
    /// This class contains the settings of each element in the datarea.ini
    /// section of the .IEC
    /// </summary>
    public class DataAreaSettings
    {
        /// <summary>
        /// Constructs a DataArea class that contains settings from
        /// </summary>
        /// <param name="isDataAreaIni">sets true if called from .mdb file</param>
        public DataAreaSettings(int start, int value, bool isDataAreaIni)
        {
            if (isDataAreaIni)
            {
                Initialize(start, value, start + value - 1);
            }
            else
            {
                Initialize(start, value - start + 1, value);
            }
        }
        private void Initialize(int start, int size, int end)
        {
            start_ = start;
            size_ = size;
            end_ = end;
        }

        public int End
        {
            get { return end_; }
        }
        public int Start
        {
            get { return start_; }
        }
        public int Size
        {
            get { return size_; }
        }

        private int start_;
        private int size_;
        private int end_;
    }
}
