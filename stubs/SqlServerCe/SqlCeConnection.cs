// Stand-in for SQL Server Compact (System.Data.SqlServerCe), which is not served here.
// It hands on to SQLite through Mono.Data.Sqlite; only the members the code calls exist.
// This file: SqlCeConnection, made from a connection string, with its State, Open and Close.
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.IO;
using Mono.Data.Sqlite;

namespace System.Data.SqlServerCe
{
    /// <summary>
    /// A connection to a database file. The file named by the connection string's "Data Source" is
    /// opened as a SQLite database; keys that SQLite lacks (Password, Persist Security Info, ...) are
    /// dropped. Several readers may be open on one connection at a time.
    /// </summary>
    public sealed class SqlCeConnection
    {
        #region Constructors

        /// <summary>
        /// Creates a closed connection.
        /// </summary>
        /// <param name="connectionString">A SQL Server Compact connection string, e.g.
        /// "Data Source=dir\IECGUIDB.sdf;Password=...;Persist Security Info=False;".</param>
        public SqlCeConnection(string connectionString)
        {
            connectionString_ = connectionString ?? "";
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// Gets the connection state: Open or Closed.
        /// </summary>
        public ConnectionState State
        {
            get { return (connection_ == null) ? ConnectionState.Closed : ConnectionState.Open; }
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Opens the database file.
        /// </summary>
        /// <exception cref="InvalidOperationException">The connection is already open.</exception>
        /// <exception cref="SqlCeException">The file is missing or is no database.</exception>
        public void Open()
        {
            if (connection_ != null)
            {
                throw new InvalidOperationException("The connection is already Open (state=Open).");
            }

            string dataSource = ResolvePath(GetDataSource(connectionString_));
            if (!File.Exists(dataSource))
            {
                throw new SqlCeException("The database file cannot be found. Check the path to the database. [ Data Source = " + dataSource + " ]");
            }

            SqliteConnection connection = new SqliteConnection("Data Source=" + dataSource + ";Version=3;");
            try
            {
                connection.Open();
                // Reading the schema makes SQLite check that the file is a database.
                using (SqliteCommand check = new SqliteCommand("SELECT COUNT(*) FROM sqlite_master;", connection))
                {
                    check.ExecuteScalar();
                }
            }
            catch (SqliteException e)
            {
                connection.Dispose();
                throw SqlCeException.From(e);
            }
            catch
            {
                connection.Dispose();
                throw;
            }
            connection_ = connection;
        }

        /// <summary>
        /// Closes the connection and every reader still open on it. Closing a closed connection does nothing.
        /// </summary>
        public void Close()
        {
            if (connection_ == null)
            {
                return;
            }
            foreach (SqlCeDataReader reader in new List<SqlCeDataReader>(openReaders_))
            {
                reader.Close();
            }
            openReaders_.Clear();
            try
            {
                connection_.Close();
                connection_.Dispose();
            }
            catch (SqliteException e)
            {
                throw SqlCeException.From(e);
            }
            finally
            {
                connection_ = null;
            }
        }

        #endregion

        #region Internal Methods

        /// <summary>
        /// Gets the open SQLite connection, or throws the SQL CE error for a closed connection.
        /// </summary>
        /// <param name="method">The command method that needs the connection.</param>
        /// <returns>The SQLite connection.</returns>
        internal SqliteConnection GetOpenConnection(string method)
        {
            if (connection_ == null)
            {
                throw new InvalidOperationException(method + " requires an open and available Connection. The connection's current state is Closed.");
            }
            return connection_;
        }

        /// <summary>
        /// Records a reader opened on this connection, so that Close can close it.
        /// </summary>
        /// <param name="reader">The reader.</param>
        internal void AddReader(SqlCeDataReader reader)
        {
            openReaders_.Add(reader);
        }

        /// <summary>
        /// Forgets a reader that was closed.
        /// </summary>
        /// <param name="reader">The reader.</param>
        internal void RemoveReader(SqlCeDataReader reader)
        {
            openReaders_.Remove(reader);
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Takes the "Data Source" out of a SQL Server Compact connection string; the other keys are dropped.
        /// </summary>
        /// <param name="connectionString">The connection string.</param>
        /// <returns>The data source.</returns>
        private static string GetDataSource(string connectionString)
        {
            DbConnectionStringBuilder builder = new DbConnectionStringBuilder();
            try
            {
                builder.ConnectionString = connectionString;
            }
            catch (ArgumentException e)
            {
                throw new ArgumentException("Format of the initialization string does not conform to specification.", e);
            }
            object value;
            if (builder.TryGetValue("Data Source", out value) || builder.TryGetValue("DataSource", out value))
            {
                string dataSource = Convert.ToString(value).Trim();
                if (dataSource.Length > 0)
                {
                    return dataSource;
                }
            }
            throw new ArgumentException("The connection string does not name a Data Source.");
        }

        /// <summary>
        /// Turns a path written with '\' into a path of this system. Where the file is missing, each
        /// part of the path is looked up without regard to case, as on Windows.
        /// </summary>
        /// <param name="path">The path from the connection string.</param>
        /// <returns>The path to open.</returns>
        private static string ResolvePath(string path)
        {
            if (Path.DirectorySeparatorChar != '/')
            {
                return path;
            }
            path = path.Replace('\\', '/');
            if (File.Exists(path))
            {
                return path;
            }

            string[] parts = path.Split('/');
            string current = path.StartsWith("/") ? "/" : ".";
            for (int i = 0; i < parts.Length; i++)
            {
                if (parts[i].Length == 0 || parts[i] == ".")
                {
                    continue;
                }
                string next = Path.Combine(current, parts[i]);
                if (!File.Exists(next) && !Directory.Exists(next) && Directory.Exists(current))
                {
                    foreach (string entry in Directory.GetFileSystemEntries(current))
                    {
                        if (String.Equals(Path.GetFileName(entry), parts[i], StringComparison.OrdinalIgnoreCase))
                        {
                            next = entry;
                            break;
                        }
                    }
                }
                current = next;
            }
            return File.Exists(current) ? current : path;
        }

        #endregion

        #region Private Member Variables

        private string connectionString_;
        private SqliteConnection connection_;
        private List<SqlCeDataReader> openReaders_ = new List<SqlCeDataReader>();

        #endregion
    }
}
