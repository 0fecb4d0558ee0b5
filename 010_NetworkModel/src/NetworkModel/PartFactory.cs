/*
 * Builds part objects from a SQL Server Compact library database and caches each one by part
 * number for the life of the factory. The constructor prepares four parameterized commands once on
 * the given connection and creates parameter, LED and IO factories that share that connection and
 * language code. GetPart fills a Part from one query row plus the lists from those factories, then
 * stores it in the cache. The list methods read only part numbers, take cached parts directly and
 * call GetPart for the rest once their reader is closed. The prepared commands and the cache are
 * shared instance state with no locking.
 */
using System.Collections.Generic;
using System.Collections;
using System.Text;

namespace Ixbeza.IEC61131.NetworkModel
{
    /// <summary>
    /// Retrieves the parts of the library.
    /// </summary>
    public class PartFactory
    {
        #region Constructors

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="dbConnection">The connection to the library database.</param>
        /// <param name="languageCode">The language in which the text should be displayed.</param>
        public PartFactory(System.Data.SqlServerCe.SqlCeConnection dbConnection, string languageCode)
        {
            // The language code must be stored before the setup methods run, because each of them
            // binds languageCode_ into its @languageCode parameter when it is prepared; a null
            // code is bound as an empty string.
            languageCode_ = languageCode;
            getPartCommand_ = GetPartCommandSetup(dbConnection);
            getPartByDeviceTypeCommand_ = GetPartByDeviceTypeCommandSetup(dbConnection);
            getPartBySupportingNodeCommand_ = GetSupportedPartsByNodeCommandSetup(dbConnection);
            getControllersCommand_ = GetControllersCommandSetup(dbConnection);
            // The part factory keeps this instance so callers of GetParameterFactory share the
            // same parameter factory that builds the lists inside each Part.
            parameterFactory_ = new ParameterFactory(dbConnection, languageCode);
            ledFactory_ = new LedFactory(dbConnection, languageCode);
            ioFactory_ = new IoFactory(dbConnection);
        }
        #endregion

        #region Public Methods

        /// <summary>
        /// Gets the parameter factory associated with this part factory.
        /// </summary>
        /// <returns>An instace of the parameter factory.</returns>
        public ParameterFactory GetParameterFactory()
        {
            return parameterFactory_;
        }

        /// <summary>
        /// Gets the part based on the num.
        /// </summary>
        /// <param name="partNumber">The part number.</param>
        /// <returns>A part object.</returns>
        public IPart GetPart(string partNumber)
        {
            // A cache hit returns the stored object without touching the database, so repeated
            // calls for the same part number return the same instance.
            if (partHash_.ContainsKey(partNumber))
            {
                return (Part)partHash_[partNumber];
            }

            string name = "";
            string description = "";
            string minimumFirmware = "";
            string type = "";
            string manufacturer = "";
            
            // When there is no prepared command, the method returns null before querying and
            // nothing is cached.
            if(getPartCommand_ == null) return null;

            // Setup the sql command object
            getPartCommand_.Parameters["@partNum"].Value = partNumber;

            // The prepared command is reused on every call; only its @partNum value changes.
            System.Data.SqlServerCe.SqlCeDataReader rs = getPartCommand_.ExecuteReader();

            // Only the first row is read. If no row matches, every text field stays an empty
            // string, and a Part is still built and cached for that number.
            if (rs.Read())
            {
                // Each column is checked for DBNull before GetString, so a null column keeps its
                // empty-string default instead of throwing.
                if (!rs.IsDBNull(1))
                {
                    name = rs.GetString(1);
                }
                if (!rs.IsDBNull(2))
                {
                    description = rs.GetString(2);
                }
                if (!rs.IsDBNull(3))
                {
                    manufacturer = rs.GetString(3);
                }
                if (!rs.IsDBNull(4))
                {
                    type = rs.GetString(4);
                }
                if (!rs.IsDBNull(5))
                {
                    minimumFirmware = rs.GetString(5);
                }
            }
            // The reader is closed before the sub-factories run their own queries on the same
            // connection.
            rs.Close();

            // The part number passed in is used as given, not the PartNum column, so the cache key
            // and the Part's number always match the argument.
            Part part = new Part(partNumber, name, description, manufacturer, 
                type, minimumFirmware, parameterFactory_.GetParameterList(partNumber),
                ledFactory_.GetLedList(partNumber), ioFactory_.GetIo(partNumber));

            // Adding after the ContainsKey check keeps one entry per part number; Hashtable.Add
            // would throw on a duplicate key.
            partHash_.Add(partNumber, part);
            return part;
        }

        /// <summary>
        /// Gets the parts based on a the deviceType.
        /// </summary>
        /// <param name="deviceType">The device type.</param>
        /// <returns>List of IPart.</returns>
        public List<IPart> GetPartsByDeviceType(string deviceType)
        {
            if (getPartByDeviceTypeCommand_ == null) return null;

            string partNumber = "";

            // Setup the sql command object
            getPartByDeviceTypeCommand_.Parameters["@deviceType"].Value = deviceType;
            System.Data.SqlServerCe.SqlCeDataReader rs = getPartByDeviceTypeCommand_.ExecuteReader();
            // Uncached numbers are collected here and loaded only after this reader is closed. As
            // a result, cached parts come first in query order, followed by the loaded ones. For
            // example, if rows A, B, C are returned and only B is cached, the result is B, A, C.
            List<string> partsMissing = new List<string>();
            List<IPart> retval = new List<IPart>();

            while (rs.Read())
            {
                // Rows with a null part number are skipped, so the result can hold fewer entries
                // than the query returned.
                if (!rs.IsDBNull(0))
                {
                    partNumber = rs.GetString(0);
                    if (!partHash_.ContainsKey(partNumber))
                    {
                        // A number returned twice is queued twice. The first GetPart call caches
                        // it and the second returns the cached object, so it appears twice in the
                        // result.
                        partsMissing.Add(partNumber);
                    }
                    else
                    {
                        retval.Add((IPart)(Part)partHash_[partNumber]);
                    }
                }
            }
            rs.Close();

            if (partsMissing.Count > 0)
            {
                foreach(string part in partsMissing)
                {
                    // GetPart can return null only when getPartCommand_ is null, so a null entry
                    // could appear in the list in that case.
                    retval.Add(GetPart(part));
                }
            }
            return retval;
        }

        /// <summary>
        /// Gets the supported parts for the specified node id.
        /// </summary>
        /// <param name="nodeId">The node id.</param>
        /// <returns>List of IPart.</returns>
        public List<IPart> GetPartsBySupportingNode(int nodeId)
        {
            if (getPartBySupportingNodeCommand_ == null) return null;

            string partNumber = "";

            // Setup the sql command object
            System.Data.SqlServerCe.SqlCeDataReader rs = null;
            // Node id -1 is answered with the controllers query, which takes no node parameter;
            // every other id goes through the supported-node query.
            if (nodeId == ControllerNodeId)
            {
                rs = getControllersCommand_.ExecuteReader();
            }
            else
            {
                // Both parameters receive the same id: one filters the joined SupportedDeviceTypes
                // rows and the other filters the device-type subquery.
                getPartBySupportingNodeCommand_.Parameters["@nodeId"].Value = nodeId;
                getPartBySupportingNodeCommand_.Parameters["@nodeDTId"].Value = nodeId;
                rs = getPartBySupportingNodeCommand_.ExecuteReader();
            }
            List<string> partsMissing = new List<string>();
            List<IPart> retval = new List<IPart>();

            while (rs.Read())
            {
                if (!rs.IsDBNull(0))
                {
                    partNumber = rs.GetString(0);
                    if (!partHash_.ContainsKey(partNumber))
                    {
                        partsMissing.Add(partNumber);
                    }
                    else
                    {
                        // This loop follows the same cache-then-load order as
                        // GetPartsByDeviceType, so cached parts precede newly loaded ones.
                        retval.Add((IPart)partHash_[partNumber]);
                    }
                }
            }
            rs.Close();

            if (partsMissing.Count > 0)
            {
                foreach (string part in partsMissing)
                {
                    retval.Add(GetPart(part));
                }
            }

            return retval;
        }

        /// <summary>
        /// Returns true if the node supports any parts.
        /// </summary>
        /// <param name="nodeId">The node id.</param>
        /// <returns>True if the node supports parts.</returns>
        public bool NodeSupportsParts(int nodeId)
        {
            // The controller id returns false without running any query.
            if (nodeId == ControllerNodeId) return false;

            if (getPartBySupportingNodeCommand_ == null) return false;

            getPartBySupportingNodeCommand_.Parameters["@nodeId"].Value = nodeId;
            getPartBySupportingNodeCommand_.Parameters["@nodeDTId"].Value = nodeId;
            System.Data.SqlServerCe.SqlCeDataReader rs = getPartBySupportingNodeCommand_.ExecuteReader();

            // The result is true when at least one row exists; only the first row is read.
            return rs.Read();
        }

        #endregion

        #region Private Methods

        private System.Data.SqlServerCe.SqlCeCommand GetPartCommandSetup(System.Data.SqlServerCe.SqlCeConnection dbConnection)
        {
            System.Data.SqlServerCe.SqlCeCommand getParts = new System.Data.SqlServerCe.SqlCeCommand();
            getParts.Connection = dbConnection;

            StringBuilder sql = new StringBuilder();
            sql.Append("SELECT Parts.PartNum, Parts.DeviceType, \r\n" +
                "                Parts.Manufacturer, PartLang.PartName, \r\n" +
                "                PartLang.PartDesc, Parts.MinFirmwareVersion\r\n" +
                "                FROM Parts \r\n" +
                "                JOIN PartLang ON Parts.PartNum = PartLang.PartNum \r\n" +
                "                WHERE PartLang.LanguageCode = @languageCode");
            sql.Append(" AND Parts.PartNum = @partNum;");

            getParts.CommandText = sql.ToString();

            getParts.CommandType = System.Data.CommandType.Text;

            // NVarChar size 50 applies to both text parameters here and in the other setup
            // methods.
            getParts.Parameters.Add(new System.Data.SqlServerCe.SqlCeParameter("@languageCode", System.Data.SqlDbType.NVarChar, 50)).Value = languageCode_ ?? "";
            getParts.Parameters.Add(new System.Data.SqlServerCe.SqlCeParameter("@partNum", System.Data.SqlDbType.NVarChar, 50));
            // Prepare is called once here so each later call only changes parameter values before
            // executing.
            getParts.Prepare();

            return getParts;
        }
         
        /// <summary>
        /// Selects every part whose DeviceType is 'Controller' in the factory's language; it is
        /// used only for node id -1.
        /// </summary>
        private System.Data.SqlServerCe.SqlCeCommand GetControllersCommandSetup(System.Data.SqlServerCe.SqlCeConnection dbConnection)
        {
            System.Data.SqlServerCe.SqlCeCommand getParts = new System.Data.SqlServerCe.SqlCeCommand();
            getParts.Connection = dbConnection;

            StringBuilder sql = new StringBuilder();
            sql.Append("SELECT Parts.PartNum, Parts.DeviceType, \r\n" +
                "                Parts.Manufacturer, PartLang.PartName, \r\n" +
                "                PartLang.PartDesc, Parts.MinFirmwareVersion\r\n" +
                "                FROM Parts \r\n" +
                "                JOIN PartLang ON Parts.PartNum = PartLang.PartNum \r\n" +
                "                WHERE PartLang.LanguageCode = @languageCode");
            sql.Append(" AND DeviceType = 'Controller';");

            getParts.CommandText = sql.ToString();

            getParts.CommandType = System.Data.CommandType.Text;

            getParts.Parameters.Add(new System.Data.SqlServerCe.SqlCeParameter("@languageCode", System.Data.SqlDbType.NVarChar, 50)).Value = languageCode_ ?? "";
            getParts.Prepare();

            return getParts;
        }

        /// <summary>
        /// Lists parts of one device type. The extra ReleasedProduct column exists only to order
        /// rows descending, so the ORDER BY decides the order in which part numbers are read.
        /// </summary>
        private System.Data.SqlServerCe.SqlCeCommand GetPartByDeviceTypeCommandSetup(System.Data.SqlServerCe.SqlCeConnection dbConnection)
        {
            System.Data.SqlServerCe.SqlCeCommand getParts = new System.Data.SqlServerCe.SqlCeCommand();
            getParts.Connection = dbConnection;

            StringBuilder sql = new StringBuilder();
            sql.Append("SELECT Parts.PartNum, Parts.DeviceType, \r\n" +
                "                Parts.Manufacturer, PartLang.PartName, \r\n" +
                "                PartLang.PartDesc, Parts.MinFirmwareVersion, \r\n" +
                "                Parts.ReleasedProduct \r\n" +
                "                FROM Parts \r\n" +
                "                JOIN PartLang ON Parts.PartNum = PartLang.PartNum \r\n" +
                "                WHERE PartLang.LanguageCode = @languageCode");
            sql.Append(" AND DeviceType = @deviceType ORDER BY Parts.ReleasedProduct DESC;"); 

            getParts.CommandText = sql.ToString();

            getParts.CommandType = System.Data.CommandType.Text;

            getParts.Parameters.Add(new System.Data.SqlServerCe.SqlCeParameter("@languageCode", System.Data.SqlDbType.NVarChar, 50)).Value = languageCode_ ?? "";
            getParts.Parameters.Add(new System.Data.SqlServerCe.SqlCeParameter("@deviceType", System.Data.SqlDbType.NVarChar, 50));
            getParts.Prepare();

            return getParts;
        }

        private System.Data.SqlServerCe.SqlCeCommand GetSupportedPartsByNodeCommandSetup(System.Data.SqlServerCe.SqlCeConnection dbConnection)
        {
            System.Data.SqlServerCe.SqlCeCommand getParts = new System.Data.SqlServerCe.SqlCeCommand();
            getParts.Connection = dbConnection;

            StringBuilder sql = new StringBuilder();

            sql.Append("SELECT Parts.PartNum, Parts.DeviceType, \r\n" +
                "                Parts.Manufacturer, PartLang.PartName, \r\n" +
                "                PartLang.PartDesc, Parts.MinFirmwareVersion,\r\n" +
                "                SupportedDeviceTypes.NodeId As NodeId \r\n" +
                "                FROM Parts \r\n" +
                "                JOIN PartLang ON Parts.PartNum = PartLang.PartNum \r\n" +
                "                JOIN DeviceTypes ON DeviceTypes.DeviceType = Parts.DeviceType \r\n" +
                "                JOIN SupportedDeviceTypes ON DeviceTypes.DeviceType = SupportedDeviceTypes.DeviceType \r\n" +
                "                WHERE PartLang.LanguageCode = @languageCode");
            sql.Append(" AND NodeId = @nodeDTId AND Parts.DeviceType IN \r\n" +
                        "                (SELECT DeviceType FROM SupportedDeviceTypes WHERE NodeId = @nodeId)");

            getParts.CommandText = sql.ToString();

            getParts.CommandType = System.Data.CommandType.Text;

            getParts.Parameters.Add(new System.Data.SqlServerCe.SqlCeParameter("@languageCode", System.Data.SqlDbType.NVarChar, 50)).Value = languageCode_ ?? "";
            getParts.Parameters.Add(new System.Data.SqlServerCe.SqlCeParameter("@nodeId", System.Data.SqlDbType.Int));
            getParts.Parameters.Add(new System.Data.SqlServerCe.SqlCeParameter("@nodeDTId", System.Data.SqlDbType.Int));
            getParts.Prepare();

            return getParts;
        }
        #endregion

        #region Private Member Variables

        /// <summary>
        /// Sentinel node id that callers pass to request controller parts instead of parts
        /// supported by a real node.
        /// </summary>
        private const int ControllerNodeId = -1;
        private System.Data.SqlServerCe.SqlCeCommand getPartCommand_;
        private System.Data.SqlServerCe.SqlCeCommand getPartByDeviceTypeCommand_;
        private System.Data.SqlServerCe.SqlCeCommand getPartBySupportingNodeCommand_;
        private System.Data.SqlServerCe.SqlCeCommand getControllersCommand_;
        private ParameterFactory parameterFactory_;
        private LedFactory ledFactory_;
        private IoFactory ioFactory_;
        /// <summary>
        /// Non-generic cache keyed by part number string, holding Part objects; lookups cast the
        /// stored value back to Part or IPart.
        /// </summary>
        private Hashtable partHash_ = new Hashtable();
        private string languageCode_;

        #endregion
    }
}
