// Stand-in for SQL Server Compact (System.Data.SqlServerCe), which is not served here.
// It hands on to SQLite through Mono.Data.Sqlite; only the members the code calls exist.
using System;
using System.Collections.Generic;
using System.Text;
using Mono.Data.Sqlite;

namespace System.Data.SqlServerCe
{
    /// <summary>
    /// A SQL statement run on a <see cref="SqlCeConnection"/>. Each parameter named in the SQL text
    /// is bound from <see cref="Parameters"/>, matched without regard to case; each run uses a SQLite
    /// statement of its own, so readers of earlier runs stay usable.
    /// </summary>
    public sealed class SqlCeCommand
    {
        #region Constructors

        /// <summary>
        /// Creates a command with no text and no connection.
        /// </summary>
        public SqlCeCommand()
        {
            commandText_ = "";
            commandType_ = CommandType.Text;
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// Gets or sets the connection the command runs on.
        /// </summary>
        public SqlCeConnection Connection
        {
            get { return connection_; }
            set { connection_ = value; }
        }

        /// <summary>
        /// Gets or sets the SQL text.
        /// </summary>
        public string CommandText
        {
            get { return commandText_; }
            set { commandText_ = value ?? ""; }
        }

        /// <summary>
        /// Gets or sets how the text is read; only CommandType.Text is supported.
        /// </summary>
        public CommandType CommandType
        {
            get { return commandType_; }
            set
            {
                if (value != CommandType.Text)
                {
                    throw new NotSupportedException("SqlCeCommand.CommandType value " + value + " is not supported by this stand-in; use CommandType.Text.");
                }
                commandType_ = value;
            }
        }

        /// <summary>
        /// Gets the parameters of the command.
        /// </summary>
        public SqlCeParameterCollection Parameters
        {
            get { return parameters_; }
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Compiles the statement against the database, so that a statement that does not fit the
        /// schema fails here, as with SQL Server Compact. Does nothing while the connection is closed.
        /// </summary>
        /// <exception cref="SqlCeException">The statement does not compile.</exception>
        public void Prepare()
        {
            if (connection_ == null || connection_.State != ConnectionState.Open)
            {
                return;
            }
            CheckText("Prepare");
            SqliteCommand command = new SqliteCommand("EXPLAIN " + commandText_, connection_.GetOpenConnection("Prepare"));
            try
            {
                foreach (string token in GetParameterTokens(commandText_))
                {
                    SqlCeParameter parameter = parameters_.Find(token);
                    SqliteParameter bound = new SqliteParameter(token, (parameter == null) ? DbType.String : parameter.GetDbType());
                    bound.Value = DBNull.Value;
                    command.Parameters.Add(bound);
                }
                using (SqliteDataReader reader = command.ExecuteReader())
                {
                }
            }
            catch (SqliteException e)
            {
                throw SqlCeException.From(e);
            }
            finally
            {
                command.Dispose();
            }
        }

        /// <summary>
        /// Runs the statement and returns a reader over its rows.
        /// </summary>
        /// <returns>The reader; close it when done.</returns>
        /// <exception cref="SqlCeException">SQLite reports an error or a parameter is missing.</exception>
        public SqlCeDataReader ExecuteReader()
        {
            SqliteCommand command = CreateCommand("ExecuteReader");
            try
            {
                SqliteDataReader reader = command.ExecuteReader();
                return new SqlCeDataReader(connection_, command, reader);
            }
            catch (SqliteException e)
            {
                command.Dispose();
                throw SqlCeException.From(e);
            }
            catch
            {
                command.Dispose();
                throw;
            }
        }

        /// <summary>
        /// Runs the statement and returns the first column of the first row, null when there is no row.
        /// An integer column comes back as Int32 (SQLite gives Int64), as SQL Server Compact returns an int column.
        /// </summary>
        /// <returns>The value, DBNull.Value for SQL NULL, or null.</returns>
        /// <exception cref="SqlCeException">SQLite reports an error or a parameter is missing.</exception>
        public object ExecuteScalar()
        {
            SqliteCommand command = CreateCommand("ExecuteScalar");
            try
            {
                using (SqliteDataReader reader = command.ExecuteReader())
                {
                    if (reader.FieldCount > 0 && reader.Read())
                    {
                        return SqlCeDataReader.Normalize(reader.GetValue(0), reader.GetDataTypeName(0));
                    }
                    return null;
                }
            }
            catch (SqliteException e)
            {
                throw SqlCeException.From(e);
            }
            finally
            {
                command.Dispose();
            }
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Throws when there is no text to run.
        /// </summary>
        /// <param name="method">The calling method.</param>
        private void CheckText(string method)
        {
            if (commandText_.Trim().Length == 0)
            {
                throw new InvalidOperationException(method + ": CommandText property has not been initialized");
            }
        }

        /// <summary>
        /// Builds the SQLite command of one run, with every parameter of the SQL text bound.
        /// </summary>
        /// <param name="method">The calling method, for error texts.</param>
        /// <returns>The SQLite command.</returns>
        private SqliteCommand CreateCommand(string method)
        {
            if (connection_ == null)
            {
                throw new InvalidOperationException(method + ": Connection property has not been initialized.");
            }
            SqliteConnection connection = connection_.GetOpenConnection(method);
            CheckText(method);

            SqliteCommand command = new SqliteCommand(commandText_, connection);
            try
            {
                foreach (string token in GetParameterTokens(commandText_))
                {
                    SqlCeParameter parameter = parameters_.Find(token);
                    if (parameter == null)
                    {
                        throw new SqlCeException("A parameter is missing. [ Parameter name = " + token + " ]");
                    }
                    SqliteParameter bound = new SqliteParameter(token, parameter.GetDbType());
                    bound.Value = parameter.GetBindValue();
                    command.Parameters.Add(bound);
                }
            }
            catch
            {
                command.Dispose();
                throw;
            }
            return command;
        }

        /// <summary>
        /// Lists the distinct parameter names (with their prefix, spelled as in the text) of a SQL
        /// text, skipping string literals, quoted names and comments.
        /// </summary>
        /// <param name="sql">The SQL text.</param>
        /// <returns>The names in order of first use.</returns>
        private static List<string> GetParameterTokens(string sql)
        {
            List<string> tokens = new List<string>();
            int i = 0;
            while (i < sql.Length)
            {
                char c = sql[i];
                if (c == '\'' || c == '"' || c == '`' || c == '[')
                {
                    char close = (c == '[') ? ']' : c;
                    i++;
                    while (i < sql.Length && sql[i] != close)
                    {
                        i++;
                    }
                    i++;
                }
                else if (c == '-' && i + 1 < sql.Length && sql[i + 1] == '-')
                {
                    while (i < sql.Length && sql[i] != '\n')
                    {
                        i++;
                    }
                }
                else if (c == '/' && i + 1 < sql.Length && sql[i + 1] == '*')
                {
                    int end = sql.IndexOf("*/", i + 2, StringComparison.Ordinal);
                    i = (end < 0) ? sql.Length : end + 2;
                }
                else if ((c == '@' || c == ':' || c == '$') && i + 1 < sql.Length && IsNameChar(sql[i + 1]))
                {
                    int start = i;
                    i++;
                    while (i < sql.Length && IsNameChar(sql[i]))
                    {
                        i++;
                    }
                    string token = sql.Substring(start, i - start);
                    if (!tokens.Contains(token))
                    {
                        tokens.Add(token);
                    }
                }
                else
                {
                    i++;
                }
            }
            return tokens;
        }

        /// <summary>
        /// Tells whether a character may appear in a parameter name.
        /// </summary>
        /// <param name="c">The character.</param>
        /// <returns>True for letters, digits and '_'.</returns>
        private static bool IsNameChar(char c)
        {
            return Char.IsLetterOrDigit(c) || c == '_';
        }

        #endregion

        #region Private Member Variables

        private SqlCeConnection connection_;
        private string commandText_;
        private CommandType commandType_;
        private SqlCeParameterCollection parameters_ = new SqlCeParameterCollection();

        #endregion
    }
}
