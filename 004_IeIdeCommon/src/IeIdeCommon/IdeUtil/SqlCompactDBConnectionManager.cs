/*
 * Keeps one connection string and one SqlCeConnection to a SQL Server Compact database file under
 * a given directory. A constructor only builds the string; Connect creates the connection the
 * first time and opens it, and Disconnect closes it, so the same connection object is reused
 * across Connect and Disconnect pairs.
 */
using System;
using System.Data;
using System.Data.SqlServerCe;

namespace Ixbeza.IEC61131.IdeUtil
{
    public class SqlCompactDBConnectionManager
    {
        private string connectionString_;
        private SqlCeConnection connection_;
        /// <summary>
        /// Null until Connect is first called.
        /// </summary>
        public SqlCeConnection Connection
        {
            get
            {
                return connection_;
            }
        }
        /// <summary>
        /// The database file is always IECGUIDB.sdf inside startupPath.
        /// </summary>
        public SqlCompactDBConnectionManager(string startupPath)
        {
            // Load the connection string
            System.Text.StringBuilder b = new System.Text.StringBuilder();
            b.Append("Data Source=");
            b.Append(startupPath);
            b.Append("\\IECGUIDB.sdf;Password=DATABASE_PASSWORD_PLACEHOLDER;Persist Security Info=False;");
            connectionString_ = b.ToString();
        }

        public SqlCompactDBConnectionManager(string startupPath, string dataSource)
        {
            // The file name is trimmed so stray spaces don't become part of the data source path;
            // a null name throws here.
            dataSource = dataSource.Trim();
            // Load the connection string
            System.Text.StringBuilder b = new System.Text.StringBuilder();
            b.Append("Data Source=");
            b.Append(startupPath);
            b.Append("\\");
            b.Append(dataSource);
            b.Append(";Password=DATABASE_PASSWORD_PLACEHOLDER;Persist Security Info=False;");
            connectionString_ = b.ToString();
        }

        /// <summary>
        /// Returns true only when the connection reports Open after Open(); a SqlCeException from
        /// Open reaches the caller.
        /// </summary>
        public bool Connect()
        {
            if (connection_ == null)
            {
                connection_ = new SqlCeConnection(connectionString_);
            }
            try
            {
                connection_.Open();
                if (connection_.State == ConnectionState.Open) { return true; }
            }
            catch (SqlCeException e) 
            {
                throw e;
            }
            return false;
        }

        public bool Disconnect()
        {
            // With no connection ever created there is nothing to close, so this counts as
            // disconnected.
            if (connection_ == null) { return true; }
            try
            {
                connection_.Close();
                if (connection_.State == ConnectionState.Closed) { return true; }
            }
            catch (SqlCeException e)
            {
                throw e;
            }
            return false;
        }
    }
}
