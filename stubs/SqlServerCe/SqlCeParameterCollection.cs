// Stand-in for SQL Server Compact (System.Data.SqlServerCe), which is not served here.
// It hands on to SQLite through Mono.Data.Sqlite; only the members the code calls exist.
using System;
using System.Collections.Generic;

namespace System.Data.SqlServerCe
{
    /// <summary>
    /// The parameters of a <see cref="SqlCeCommand"/>. Names are looked up without regard to case,
    /// as SQL Server Compact does: a parameter added as "@partnum" answers to "@partNum".
    /// </summary>
    public sealed class SqlCeParameterCollection
    {
        #region Constructors

        /// <summary>
        /// Creates an empty collection; only a command makes one.
        /// </summary>
        internal SqlCeParameterCollection()
        {
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// Gets the parameter at a position.
        /// </summary>
        /// <param name="index">The zero-based position.</param>
        /// <returns>The parameter.</returns>
        public SqlCeParameter this[int index]
        {
            get
            {
                if (index < 0 || index >= parameters_.Count)
                {
                    throw new IndexOutOfRangeException("Invalid index " + index + " for this SqlCeParameterCollection with Count=" + parameters_.Count + ".");
                }
                return parameters_[index];
            }
        }

        /// <summary>
        /// Gets the parameter of a name, compared without regard to case.
        /// </summary>
        /// <param name="parameterName">The parameter name.</param>
        /// <returns>The parameter.</returns>
        public SqlCeParameter this[string parameterName]
        {
            get
            {
                SqlCeParameter parameter = Find(parameterName);
                if (parameter == null)
                {
                    throw new IndexOutOfRangeException("An SqlCeParameter with ParameterName '" + parameterName + "' is not contained by this SqlCeParameterCollection.");
                }
                return parameter;
            }
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Adds a parameter.
        /// </summary>
        /// <param name="value">The parameter.</param>
        /// <returns>The parameter added.</returns>
        public SqlCeParameter Add(SqlCeParameter value)
        {
            if (value == null)
            {
                throw new ArgumentNullException("value");
            }
            parameters_.Add(value);
            return value;
        }

        /// <summary>
        /// Adds a parameter of a name and type.
        /// </summary>
        /// <param name="parameterName">The parameter name.</param>
        /// <param name="type">The SQL Server type.</param>
        /// <returns>The parameter added.</returns>
        public SqlCeParameter Add(string parameterName, SqlDbType type)
        {
            return Add(new SqlCeParameter(parameterName, type));
        }

        /// <summary>
        /// Adds a parameter of a name, type and size.
        /// </summary>
        /// <param name="parameterName">The parameter name.</param>
        /// <param name="type">The SQL Server type.</param>
        /// <param name="size">The maximum size of the value.</param>
        /// <returns>The parameter added.</returns>
        public SqlCeParameter Add(string parameterName, SqlDbType type, int size)
        {
            return Add(new SqlCeParameter(parameterName, type, size));
        }

        #endregion

        #region Internal Methods

        /// <summary>
        /// Finds a parameter by name without regard to case or to the name's prefix character.
        /// </summary>
        /// <param name="parameterName">The name, with or without '@'.</param>
        /// <returns>The first parameter of that name, or null.</returns>
        internal SqlCeParameter Find(string parameterName)
        {
            string bare = SqlCeParameter.StripPrefix(parameterName);
            foreach (SqlCeParameter parameter in parameters_)
            {
                if (String.Equals(parameter.BareName, bare, StringComparison.OrdinalIgnoreCase))
                {
                    return parameter;
                }
            }
            return null;
        }

        #endregion

        #region Private Member Variables

        private List<SqlCeParameter> parameters_ = new List<SqlCeParameter>();

        #endregion
    }
}
