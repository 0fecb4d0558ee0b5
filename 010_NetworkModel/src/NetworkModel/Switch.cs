using System.Collections.Generic;

namespace Ixbeza.IEC61131.NetworkModel
{
    class Switch : ISwitch
    {
        private IDigit[] digits_;
        private int switchId_;

        /// <summary>
        /// Initializes a new instance of the <see cref="Switch"/> class.
        /// </summary>
        /// <param name="switchId">The switch id.</param>
        /// <param name="digits">The digits.</param>
        public Switch(int switchId, IDigit[] digits)
        {            
            digits_ = digits;
            switchId_ = switchId;            
        }

        #region ISwitch Members
        /// <summary>
        /// Gets the word.
        /// </summary>
        /// <returns></returns>
        public byte[] GetWord()
        {
            return null;
        }
        #endregion

        #region IEnumerable<IDigit> Members
        /// <summary>
        /// Returns an enumerator that iterates through the collection.
        /// </summary>
        /// <returns>
        /// A <see cref="T:System.Collections.Generic.IEnumerator`1"></see> that can be used to iterate through the collection.
        /// </returns>
        public IEnumerator<IDigit> GetEnumerator()
        {
            List<IDigit> digits = new List<IDigit>();
            digits.AddRange(digits_);
            return digits.GetEnumerator();            
        }
        #endregion

        #region IEnumerable Members
        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
 	        return GetEnumerator();
        }
        #endregion
    }
}
