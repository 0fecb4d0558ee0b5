// Stand-in for SQL Server Compact (System.Data.SqlServerCe), which is not served here.
// It hands on to SQLite through Mono.Data.Sqlite; only the members the code calls exist.
using System;
using System.Data.Common;

namespace System.Data.SqlServerCe
{
    /// <summary>
    /// The exception raised when the database reports an error: the file is missing or cannot be
    /// opened, a statement does not compile against the schema, a parameter is missing, or SQLite
    /// fails while reading.
    /// </summary>
    [Serializable]
    public class SqlCeException : DbException
    {
        #region Constructors

        /// <summary>
        /// Creates the exception from a message.
        /// </summary>
        /// <param name="message">The error text.</param>
        internal SqlCeException(string message)
            : base(message)
        {
            nativeError_ = 0;
        }

        /// <summary>
        /// Creates the exception from a message and the SQLite error that caused it.
        /// </summary>
        /// <param name="message">The error text.</param>
        /// <param name="nativeError">The SQLite result code.</param>
        /// <param name="innerException">The SQLite exception.</param>
        internal SqlCeException(string message, int nativeError, Exception innerException)
            : base(message, innerException)
        {
            nativeError_ = nativeError;
        }

        /// <summary>
        /// Serialization constructor.
        /// </summary>
        /// <param name="info">The serialized data.</param>
        /// <param name="context">The stream context.</param>
        protected SqlCeException(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
            : base(info, context)
        {
            nativeError_ = info.GetInt32("NativeError");
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// Gets the native error number: the SQLite result code, 0 when the error is the stand-in's own.
        /// </summary>
        public int NativeError
        {
            get { return nativeError_; }
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Stores the native error next to the base data.
        /// </summary>
        /// <param name="info">The serialized data.</param>
        /// <param name="context">The stream context.</param>
        public override void GetObjectData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
        {
            base.GetObjectData(info, context);
            info.AddValue("NativeError", nativeError_);
        }

        #endregion

        #region Internal Methods

        /// <summary>
        /// Turns an error reported by Mono.Data.Sqlite into a SqlCeException.
        /// </summary>
        /// <param name="e">The SQLite exception.</param>
        /// <returns>The exception to throw.</returns>
        internal static SqlCeException From(Mono.Data.Sqlite.SqliteException e)
        {
            return new SqlCeException(e.Message, (int)e.ErrorCode, e);
        }

        #endregion

        #region Private Member Variables

        private int nativeError_;

        #endregion
    }
}
