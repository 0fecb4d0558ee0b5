/*
 * Builds RMI call descriptions from a SQL Server Compact database and caches them by fully
 * qualified name. The constructor prepares two commands on the given connection, one for the
 * method's return type and one for its parameter rows, and they are reused for every lookup.
 * GetRmi answers from the cache if it can; otherwise it reads the parameters, splits the name into
 * namespace, class and method, reads the return type, and builds and stores an RmiCall. Each
 * prepared command has its @name value overwritten per lookup and its reader closed before the
 * next use.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlServerCe;
using System.Text;

namespace Ixbeza.IEC61131.NetworkModel
{
    internal class RmiFactory
    {
        #region Constructors
        /// <summary>
        /// The connection must be usable when this runs, because both commands are prepared here
        /// and kept for the factory's lifetime.
        /// </summary>
        public RmiFactory(System.Data.SqlServerCe.SqlCeConnection dbConnection)
        {
            getRmiMethod_ = GetRmiMethodSetup(dbConnection);
            getRmiParameters_ = GetRmiParametersSetup(dbConnection);
        }

        #endregion

        #region Public Methods
        private SqlCeCommand GetRmiMethodSetup(SqlCeConnection dbConnection)
        {
            SqlCeCommand getRmiMethod = new SqlCeCommand();
            getRmiMethod.Connection = dbConnection;

            // The statement is bound to @name, so each lookup only swaps the parameter value
            // instead of building new SQL text.
            getRmiMethod.CommandText = "SELECT ReturnType FROM RMIMethod\r\n" +
                    "                    WHERE FullyQualifiedName = @name";

            getRmiMethod.CommandType = System.Data.CommandType.Text;

            getRmiMethod.Parameters.Add(new SqlCeParameter("@name", System.Data.SqlDbType.NVarChar, 100));
            getRmiMethod.Prepare();

            return getRmiMethod;
        }

        private SqlCeCommand GetRmiParametersSetup(SqlCeConnection dbConnection)
        {
            SqlCeCommand getRmiParams = new SqlCeCommand();
            getRmiParams.Connection = dbConnection;

            // ORDER BY ParamIndex makes the returned list follow the parameter index order.
            getRmiParams.CommandText = "SELECT ParamIndex, ParamName, \r\n" +
                    "                    DataType, ParamSize, ValueObject, ValueField \r\n" +
                    "                    FROM RMIMethodParam\r\n" +
                    "                    WHERE FullyQualifiedName = @name ORDER BY ParamIndex";

            getRmiParams.CommandType = System.Data.CommandType.Text;

            getRmiParams.Parameters.Add(new SqlCeParameter("@name", System.Data.SqlDbType.NVarChar, 100));
            getRmiParams.Prepare();

            return getRmiParams;
        }

        /// <summary>
        /// Retrieves the rmi call based on the provided qualified name.
        /// </summary>
        /// <param name="fullyQualifiedName">The name of the RMI call.</param>
        /// <returns>The rmi call.</returns>
        public IRmiCall GetRmi(string fullyQualifiedName)
        {
            // Only calls that were fully built are cached, so a lookup that throws is retried on
            // the next request.
            if (rmiHash_.ContainsKey(fullyQualifiedName))
            {
                return rmiHash_[fullyQualifiedName];
            }

            List<IRmiParameter> parameters = GetParameters(fullyQualifiedName);
            // The name needs at least two dots: "A.B.Cls.Run" gives method "Run", class "Cls" and
            // namespace "A.B". With fewer dots, LastIndexOf returns -1 and Substring(0, -1)
            // throws.
            int startIndex = fullyQualifiedName.LastIndexOf(".");
            string methodName = fullyQualifiedName.Substring(startIndex + 1);
            string classNameSpace = fullyQualifiedName.Substring(0, startIndex);

            startIndex = classNameSpace.LastIndexOf(".");
            string className = classNameSpace.Substring(startIndex + 1);
            string namespace_ = classNameSpace.Substring(0, startIndex);

            string returnType = "";
            getRmiMethod_.Parameters["@name"].Value = fullyQualifiedName;
            SqlCeDataReader rs = getRmiMethod_.ExecuteReader();
            // If there is no RMIMethod row or ReturnType is NULL, returnType stays an empty
            // string.
            if (rs.Read() && !rs.IsDBNull(0))
            {
                returnType = rs.GetString(0);
            }
            // The reader is closed before returning, so the shared command can run again on the
            // next lookup.
            rs.Close();

            // Type.GetType returns null for a name it cannot resolve, so the return type may be
            // null.
            IRmiCall result = new RmiCall(namespace_, className, methodName,
                System.Type.GetType(returnType), parameters);
            rmiHash_.Add(fullyQualifiedName, result);

            return result;
        }

        private List<IRmiParameter> GetParameters(string fullyQualifiedName)
        {
            getRmiParameters_.Parameters["@name"].Value = fullyQualifiedName;
            SqlCeDataReader rs = getRmiParameters_.ExecuteReader();
            List<IRmiParameter> parameters = new List<IRmiParameter>();

            int paramIndex = 0;
            string paramName = "";
            string dataType = "";
            int paramSize = 0;
            string value = "";        
            string valueFieldName = "";

            while (rs.Read())
            {
                // Every field is reset for each row so that a NULL column gets a default rather
                // than the previous row's value.
                paramIndex = 0;
                paramName = "";
                dataType = "";
                paramSize = 0;
                value = "";
                valueFieldName = "";

                if (!rs.IsDBNull(0))
                {
                    paramIndex = rs.GetInt32(0);
                }
                if (!rs.IsDBNull(1))
                {
                    paramName = rs.GetString(1);
                }
                if (!rs.IsDBNull(2))
                {
                    dataType = rs.GetString(2);
                }
                if (!rs.IsDBNull(3))
                {
                    paramSize = rs.GetInt32(3);
                }
                if (!rs.IsDBNull(4))
                {
                    value = rs.GetString(4);
                }
                if (!rs.IsDBNull(5))
                {
                    valueFieldName = rs.GetString(5);
                }

                // ValueObject is only a short type name; it is prefixed with the network model
                // namespace and a dot before being resolved.
                parameters.Add(new RmiParameter(paramName, paramIndex, Type.GetType(dataType),
                    paramSize, System.Type.GetType(Strings.Names.NetworkModelNamespace + "." + value), valueFieldName));
            }

            rs.Close();

            return parameters;
        }

        #endregion

        #region Private Member Variables
    	private System.Data.SqlServerCe.SqlCeCommand getRmiMethod_;
		private System.Data.SqlServerCe.SqlCeCommand getRmiParameters_;
        private Dictionary<string, IRmiCall> rmiHash_ = new Dictionary<string, IRmiCall>();
        #endregion

    }
}
