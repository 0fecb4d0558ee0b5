// Stand-in for SQL Server Compact (System.Data.SqlServerCe), which is not served here.
// It hands on to SQLite through Mono.Data.Sqlite; only the members the code calls exist.
using System;
using System.Data.SqlTypes;
using System.Globalization;
using Mono.Data.Sqlite;

namespace System.Data.SqlServerCe
{
    /// <summary>
    /// A forward-only reader over the rows of a <see cref="SqlCeCommand"/>. The typed getters convert
    /// from SQLite's storage types (integers are Int64, booleans are integers 0/1) to the type asked
    /// for; integer values come back as Int32 unless the column is declared BIGINT, SMALLINT, TINYINT or BIT.
    /// </summary>
    public sealed class SqlCeDataReader
    {
        #region Constructors

        /// <summary>
        /// Wraps a SQLite reader; only a command makes one.
        /// </summary>
        /// <param name="connection">The connection the reader is open on.</param>
        /// <param name="command">The SQLite command of this run, released on Close.</param>
        /// <param name="reader">The SQLite reader.</param>
        internal SqlCeDataReader(SqlCeConnection connection, SqliteCommand command, SqliteDataReader reader)
        {
            connection_ = connection;
            command_ = command;
            reader_ = reader;
            connection_.AddReader(this);
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Moves to the next row.
        /// </summary>
        /// <returns>True while there is a row.</returns>
        public bool Read()
        {
            CheckOpen("Read");
            try
            {
                return reader_.Read();
            }
            catch (SqliteException e)
            {
                throw SqlCeException.From(e);
            }
        }

        /// <summary>
        /// Tells whether a column of the current row is NULL.
        /// </summary>
        /// <param name="ordinal">The zero-based column.</param>
        /// <returns>True for NULL.</returns>
        public bool IsDBNull(int ordinal)
        {
            CheckOpen("IsDBNull");
            try
            {
                return reader_.IsDBNull(ordinal);
            }
            catch (SqliteException e)
            {
                throw SqlCeException.From(e);
            }
        }

        /// <summary>
        /// Gets a column of the current row as its CLR value; integers are Int32 where they fit.
        /// </summary>
        /// <param name="ordinal">The zero-based column.</param>
        /// <returns>The value, or DBNull.Value.</returns>
        public object GetValue(int ordinal)
        {
            CheckOpen("GetValue");
            try
            {
                return Normalize(reader_.GetValue(ordinal), reader_.GetDataTypeName(ordinal));
            }
            catch (SqliteException e)
            {
                throw SqlCeException.From(e);
            }
        }

        /// <summary>
        /// Gets a column as a string.
        /// </summary>
        /// <param name="ordinal">The zero-based column.</param>
        /// <returns>The text.</returns>
        public string GetString(int ordinal)
        {
            object value = GetNonNullValue(ordinal);
            string text = value as string;
            if (text != null)
            {
                return text;
            }
            if (value is byte[])
            {
                throw new InvalidCastException("Unable to cast a binary column to String.");
            }
            return Convert.ToString(value, CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Gets a column as an Int32, converting from SQLite's Int64, booleans and numeric text.
        /// </summary>
        /// <param name="ordinal">The zero-based column.</param>
        /// <returns>The value.</returns>
        public int GetInt32(int ordinal)
        {
            return Convert.ToInt32(ToNumber(GetNonNullValue(ordinal)), CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Gets a column as an Int16, converting from SQLite's Int64, booleans and numeric text.
        /// </summary>
        /// <param name="ordinal">The zero-based column.</param>
        /// <returns>The value.</returns>
        public short GetInt16(int ordinal)
        {
            return Convert.ToInt16(ToNumber(GetNonNullValue(ordinal)), CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Gets a column as a Double, converting from SQLite's Int64 and numeric text.
        /// </summary>
        /// <param name="ordinal">The zero-based column.</param>
        /// <returns>The value.</returns>
        public double GetDouble(int ordinal)
        {
            object value = GetNonNullValue(ordinal);
            string text = value as string;
            if (text != null)
            {
                return Double.Parse(text.Trim(), NumberStyles.Float, CultureInfo.InvariantCulture);
            }
            return Convert.ToDouble(value, CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Gets a column as a Boolean: SQLite stores a BIT as an integer, non-zero being true; the
        /// texts "true"/"false" are read too.
        /// </summary>
        /// <param name="ordinal">The zero-based column.</param>
        /// <returns>The value.</returns>
        public bool GetBoolean(int ordinal)
        {
            object value = GetNonNullValue(ordinal);
            if (value is bool)
            {
                return (bool)value;
            }
            string text = value as string;
            if (text != null)
            {
                bool flag;
                if (Boolean.TryParse(text.Trim(), out flag))
                {
                    return flag;
                }
                return Convert.ToInt64(ToNumber(text), CultureInfo.InvariantCulture) != 0;
            }
            return Convert.ToDouble(value, CultureInfo.InvariantCulture) != 0;
        }

        /// <summary>
        /// Closes the reader. Closing a closed reader does nothing.
        /// </summary>
        public void Close()
        {
            if (reader_ == null)
            {
                return;
            }
            try
            {
                reader_.Close();
                command_.Dispose();
            }
            catch (SqliteException e)
            {
                throw SqlCeException.From(e);
            }
            finally
            {
                reader_ = null;
                command_ = null;
                connection_.RemoveReader(this);
            }
        }

        #endregion

        #region Internal Methods

        /// <summary>
        /// Gives a value read from SQLite the CLR type SQL Server Compact would give: an integer is
        /// Int32 where it fits, unless the column is declared BIGINT, SMALLINT, TINYINT or BIT.
        /// </summary>
        /// <param name="value">The value from Mono.Data.Sqlite.</param>
        /// <param name="declaredType">The column's declared type, or the storage type.</param>
        /// <returns>The value to hand out.</returns>
        internal static object Normalize(object value, string declaredType)
        {
            if (!(value is long))
            {
                return value;
            }
            long number = (long)value;
            string type = (declaredType ?? "").Trim().ToUpperInvariant();
            if (type.StartsWith("BIGINT"))
            {
                return number;
            }
            if (type.StartsWith("BIT"))
            {
                return number != 0;
            }
            if (type.StartsWith("SMALLINT") && number >= Int16.MinValue && number <= Int16.MaxValue)
            {
                return (short)number;
            }
            if (type.StartsWith("TINYINT") && number >= Byte.MinValue && number <= Byte.MaxValue)
            {
                return (byte)number;
            }
            if (number >= Int32.MinValue && number <= Int32.MaxValue)
            {
                return (int)number;
            }
            return number;
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Throws when the reader is closed.
        /// </summary>
        /// <param name="method">The calling method.</param>
        private void CheckOpen(string method)
        {
            if (reader_ == null)
            {
                throw new InvalidOperationException("Invalid attempt to call " + method + " when reader is closed.");
            }
        }

        /// <summary>
        /// Gets a value, throwing for SQL NULL as the typed getters of SQL Server Compact do.
        /// </summary>
        /// <param name="ordinal">The zero-based column.</param>
        /// <returns>The value.</returns>
        private object GetNonNullValue(int ordinal)
        {
            object value = GetValue(ordinal);
            if (value is DBNull)
            {
                throw new SqlNullValueException();
            }
            return value;
        }

        /// <summary>
        /// Turns numeric text into a number; other values are returned unchanged.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <returns>A number, or the value itself.</returns>
        private static object ToNumber(object value)
        {
            if (value is bool)
            {
                return ((bool)value) ? 1 : 0;
            }
            string text = value as string;
            if (text == null)
            {
                return value;
            }
            long integer;
            if (Int64.TryParse(text.Trim(), NumberStyles.Integer, CultureInfo.InvariantCulture, out integer))
            {
                return integer;
            }
            return Double.Parse(text.Trim(), NumberStyles.Float, CultureInfo.InvariantCulture);
        }

        #endregion

        #region Private Member Variables

        private SqlCeConnection connection_;
        private SqliteCommand command_;
        private SqliteDataReader reader_;

        #endregion
    }
}
