// Stand-in for SQL Server Compact (System.Data.SqlServerCe), which is not served here.
// It hands on to SQLite through Mono.Data.Sqlite; only the members the code calls exist.
// This file: SqlCeParameter, made from a name, a type and a size, with its ParameterName (read only) and Value.
using System;
using System.Globalization;

namespace System.Data.SqlServerCe
{
    /// <summary>
    /// A named parameter of a <see cref="SqlCeCommand"/>. Its value is converted to the CLR type of
    /// its <see cref="SqlDbType"/> when the command runs.
    /// </summary>
    public sealed class SqlCeParameter
    {
        #region Constructors

        /// <summary>
        /// Creates a parameter of the given name and type.
        /// </summary>
        /// <param name="name">The name as the SQL text spells it, e.g. "@partNum".</param>
        /// <param name="dataType">The SQL Server type of the value.</param>
        public SqlCeParameter(string name, SqlDbType dataType)
            : this(name, dataType, 0)
        {
        }

        /// <summary>
        /// Creates a parameter of the given name, type and size.
        /// </summary>
        /// <param name="name">The name as the SQL text spells it, e.g. "@partNum".</param>
        /// <param name="dataType">The SQL Server type of the value.</param>
        /// <param name="size">The maximum size of the value (characters for text types); SQLite does not need it.</param>
        public SqlCeParameter(string name, SqlDbType dataType, int size)
        {
            parameterName_ = name ?? "";
            sqlDbType_ = dataType;
            value_ = null;
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// Gets the parameter name.
        /// </summary>
        public string ParameterName
        {
            get { return parameterName_; }
        }

        /// <summary>
        /// Gets or sets the value; null and DBNull.Value both bind SQL NULL.
        /// </summary>
        public object Value
        {
            get { return value_; }
            set { value_ = value; }
        }

        #endregion

        #region Internal Methods

        /// <summary>
        /// Gets the name without its leading '@', ':' or '$'.
        /// </summary>
        internal string BareName
        {
            get { return StripPrefix(parameterName_); }
        }

        /// <summary>
        /// Removes the leading '@', ':' or '$' of a parameter name.
        /// </summary>
        /// <param name="name">A parameter name.</param>
        /// <returns>The name without prefix.</returns>
        internal static string StripPrefix(string name)
        {
            if (!String.IsNullOrEmpty(name) && (name[0] == '@' || name[0] == ':' || name[0] == '$'))
            {
                return name.Substring(1);
            }
            return name ?? "";
        }

        /// <summary>
        /// Gets the ADO.NET type SQLite binds the value as: the code's parameters are Int or text.
        /// </summary>
        internal DbType GetDbType()
        {
            return (sqlDbType_ == SqlDbType.Int) ? DbType.Int32 : DbType.String;
        }

        /// <summary>
        /// Gets the value converted to the CLR type of the parameter's SqlDbType, or DBNull.Value.
        /// </summary>
        /// <returns>The value to bind.</returns>
        internal object GetBindValue()
        {
            if (value_ == null || value_ is DBNull)
            {
                return DBNull.Value;
            }
            try
            {
                return (sqlDbType_ == SqlDbType.Int) ? (object)Convert.ToInt32(value_, CultureInfo.InvariantCulture)
                    : Convert.ToString(value_, CultureInfo.InvariantCulture);
            }
            catch (Exception e)
            {
                if (e is FormatException || e is InvalidCastException || e is OverflowException)
                {
                    throw new FormatException("Failed to convert parameter value of '" + parameterName_ + "' from a "
                        + value_.GetType().Name + " to a " + sqlDbType_ + ".", e);
                }
                throw;
            }
        }

        #endregion

        #region Private Member Variables

        private string parameterName_;
        private SqlDbType sqlDbType_;
        private object value_;

        #endregion
    }
}
