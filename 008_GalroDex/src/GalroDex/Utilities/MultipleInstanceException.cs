using System;

namespace GalroDex
{
    /// <summary>
    /// Exception used to indicate more than one instance of Mechatrolink Ce is running.
    /// </summary>
    public class MultipleInstanceException : Exception
    {
        /// <summary>
        /// Backing member for the inner exception being wrapped, if any.
        /// </summary>
        private Exception e_;

        //////////////////////////////////////////////////////////////////////

        /// <summary>
        /// Initializes an instance of the MultipleInstanceException class
        /// wrapping a specified exception.
        /// </summary>
        /// <param name="e">The exception to wrap.</param>
        public MultipleInstanceException(Exception e)
        {
            this.e_ = e;
        }
    }//end class
}//end namespace
