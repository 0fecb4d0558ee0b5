// Stand-in for SQL Server Compact (System.Data.SqlServerCe), which is not served here.
// It hands on to SQLite through Mono.Data.Sqlite; only the members the code calls exist.
// This file: SqlCeException, the type that the code catches, made from a message or from a SQLite error.
using System;
using System.Data.Common;

namespace System.Data.SqlServerCe
{
    /// <summary>
    /// The exception raised when the database reports an error: the file is missing or cannot be
    /// opened, a statement does not compile against the schema, a parameter is missing, or SQLite
    /// fails while reading.
    /// </summary>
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
        }

        /// <summary>
        /// Creates the exception from a message and the SQLite error that caused it.
        /// </summary>
        /// <param name="message">The error text.</param>
        /// <param name="innerException">The SQLite exception.</param>
        internal SqlCeException(string message, Exception innerException)
            : base(message, innerException)
        {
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
            return new SqlCeException(e.Message, e);
        }

        #endregion
    }
}
