/*
 * Loads part parameter definitions from a SQL Server Compact database and caches them by part and
 * property number. Both prepared commands share one query text, one returning every property row
 * of a part and the other narrowed to a single property, and both bind the language code once when
 * built. GetParameter and GetParameterList consult the shared cache first and only build a
 * parameter from a reader row when none is cached, so a parameter loaded by either method is
 * reused by the other. ReadNextParameter turns one row into a Parameter, resolving switch, range
 * and RMI references through the helper factories.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Data.SqlServerCe;

namespace Ixbeza.IEC61131.NetworkModel
{
    public class ParameterFactory
    {
        private string languageCode_;
        private SqlCeCommand getPropertiesCommand_;
        private SqlCeCommand getSinglePropertyCommand_;
        private RmiFactory rmiFactory_;
        private SwitchFactory switchFactory_;
        private RangeFactory rangeFactory_;

        /// <summary>
        /// Shared cache for both lookup methods, compared by ParameterKey value equality; nothing
        /// in this class removes entries, so each parameter object lives as long as the factory.
        /// </summary>
        Dictionary<ParameterKey, IParameter> parameterHash_ = new Dictionary<ParameterKey, IParameter>();
        /// <summary>
        /// Initializes a new instance of the <see cref="ParameterFactory"/> class.
        /// </summary>
        /// <param name="dbConnection">The db connection.</param>
        /// <param name="languageCode">The language code.</param>
        public ParameterFactory(SqlCeConnection dbConnection, string languageCode)
        {
            // This assignment has to come before the command setup calls, because
            // GetPropertiesCommandSetup binds @languageCode from this field.
            languageCode_ = languageCode;
            
            // The false command returns every property row of a part; the true command adds the
            // @parameterNum filter for a single property.
            getPropertiesCommand_ = GetPropertiesCommandSetup(dbConnection, false);
            getSinglePropertyCommand_ = GetPropertiesCommandSetup(dbConnection, true);

            switchFactory_ = new SwitchFactory(dbConnection, languageCode);
            rangeFactory_ = new RangeFactory(dbConnection, languageCode);
            rmiFactory_ = new RmiFactory(dbConnection);
        }

        /// <summary>
        /// Gets the parameter.
        /// </summary>
        /// <param name="partNumber">The part number.</param>
        /// <param name="propertyNumber">The property number.</param>
        /// <returns></returns>
        public IParameter GetParameter(string partNumber, string propertyNumber)
        {
            // ParameterKey hashes both strings, so a null part or property number throws
            // NullReferenceException at the cache lookup below.
            ParameterKey key = new ParameterKey(partNumber, propertyNumber);

            if (parameterHash_.ContainsKey(key))
            {
                return parameterHash_[key];
            }            

            // Create the property reference
            getSinglePropertyCommand_.Parameters["@partNum"].Value = partNumber;
            // The command object is reused, so these values overwrite the ones from the previous
            // call before the query runs.
            getSinglePropertyCommand_.Parameters["@parameterNum"].Value = propertyNumber;
            SqlCeDataReader reader = getSinglePropertyCommand_.ExecuteReader();
            IParameter parameter = null;
            // Only the first matching row is used. When no row matches, null is returned and
            // nothing is cached, so a later call for the same key queries the database again.
            if(reader.Read())
            {
                parameter =  ReadNextParameter(reader);                
                parameterHash_.Add(key, parameter);
            }

            // The reader is closed before returning so the shared command can run again on the
            // next call.
            reader.Close();
            reader = null;
            return parameter;
        }
            
        /// <summary>
        /// Gets the parameter list.
        /// </summary>
        /// <param name="partNumber">The part number.</param>
        /// <returns></returns>
        public Dictionary<string, IParameter> GetParameterList(string partNumber)
        {
            getPropertiesCommand_.Parameters["@partNum"].Value = partNumber;
            ParameterKey key;

            // Rows come back ordered by part and property number, and the result dictionary is
            // keyed by property number alone.
            SqlCeDataReader reader = getPropertiesCommand_.ExecuteReader();
            Dictionary<string, IParameter> propertyList = new Dictionary<string,IParameter>();
            while (reader.Read())
            {
                // Rows with a null property number are skipped and are neither cached nor
                // returned.
                if (!reader.IsDBNull(1))
                {
                    key = new ParameterKey(partNumber, reader.GetString(1));
                    // Cached entries are reused. For example, if property "1" of part "A" was
                    // loaded earlier by GetParameter and properties "1" and "2" are returned here,
                    // "1" comes from the cache and only "2" is read and added.
                    if (!parameterHash_.ContainsKey(key))
                    {
                        parameterHash_.Add(key, ReadNextParameter(reader));
                    }                 

                    // Dictionary.Add throws ArgumentException if the query yields two rows with
                    // the same property number. The cast succeeds because every cached value is
                    // created by ReadNextParameter as a Parameter.
                    propertyList.Add(key.PropertyNumber, (Parameter)parameterHash_[key]);                    
                }
            }            

            reader.Close();
            reader = null;
            return propertyList;
        }

        #region Private functions

        /// <summary>
        /// Reads the next parameter.
        /// </summary>
        /// <param name="reader">The reader.</param>
        /// <returns></returns>
        private IParameter ReadNextParameter(SqlCeDataReader reader)
        {
            // These defaults stand in for NULL columns; -1 for switchId means no switch, and 0 for
            // rangeType means no range.
            string partNumber = "";
            string propNumber = "";
            string propName = "";
            string propDescription = "";
            int size = 0;
            string ctrlType = "";
            string helpDescription = "";
            int maskId = 0;
            int bitLocation = 0;
            string dataType = "";
            bool powerCycleRequired = false;
            string xmlFile = "";
            int switchId = -1;
            string XPath = "";
            IRmiCall getMethod = null;
            IRmiCall setMethod = null;
            IRmiCall tempSetMethod = null;
            int partPropertyUnitType = 0;
            bool valueRequired = false;
            ulong valueRequiredMask = 0;
			string userLevel = "";
            string unitCategory = "";
            int rangeType = 0;
            string min = "";
            string max = "";
            string rangeDescription = "";
            bool convertToUserUnits = false;
            
            // Populate the data from the database if it is available.
            if (!reader.IsDBNull(0))
            {
                // Every column is read by its ordinal position, so these reads depend on the
                // column order of the SELECT rather than on its aliases.
                partNumber = reader.GetString(0);
            }
            if (!reader.IsDBNull(1))
            {
                propNumber = reader.GetString(1);
            }
            if (!reader.IsDBNull(2))
            {
                propName = reader.GetString(2);
            }
            if (!reader.IsDBNull(3))
            {
                propDescription = reader.GetString(3);
            }
            if (!reader.IsDBNull(4))
            {
                size = reader.GetInt32(4);
            }
            if (!reader.IsDBNull(5))
            {
                ctrlType = reader.GetString(5);
            }
            if (!reader.IsDBNull(6))
            {
                helpDescription = reader.GetString(6);
            }
			if (!reader.IsDBNull(7))
            {
                userLevel = reader.GetString(7);
            }
            if (!reader.IsDBNull(8))
            {
                unitCategory = reader.GetString(8);
            }
            if (!reader.IsDBNull(9))
            {
                powerCycleRequired = reader.GetBoolean(9);
            }            
            if (!reader.IsDBNull(10))
            {
                bitLocation = reader.GetInt32(10);
            }            
            if (!reader.IsDBNull(11))
            {
                maskId = reader.GetInt32(11);
            }
            if (!reader.IsDBNull(12))
            {
                dataType = reader.GetString(12);
            }
            if (!reader.IsDBNull(13))
            {
                xmlFile = reader.GetString(13);
            }
            if (!reader.IsDBNull(14))
            {
                switchId = reader.GetInt32(14);
            }
            if (!reader.IsDBNull(15))
            {
                XPath = reader.GetString(15);
            }
            if (!reader.IsDBNull(16))
            {
                // The RMI columns hold method name strings that RmiFactory turns into call
                // objects; a NULL column leaves the method null.
                getMethod = rmiFactory_.GetRmi(reader.GetString(16));
            }
            if (!reader.IsDBNull(17))
            {
                setMethod = rmiFactory_.GetRmi(reader.GetString(17));
            }
            if (!reader.IsDBNull(18))
            {
                tempSetMethod = rmiFactory_.GetRmi(reader.GetString(18));
            }
            if (!reader.IsDBNull(19))
            {
                partPropertyUnitType = reader.GetInt32(19);
            }
            if (!reader.IsDBNull(20))
            {
                valueRequired = reader.GetBoolean(20);
            }
            if (!reader.IsDBNull(21))
            {
                // Convert.ToUInt32 throws OverflowException for a negative stored value; a stored
                // 5 becomes 5UL.
                valueRequiredMask = Convert.ToUInt32(reader.GetInt32(21));
            }
            if (!reader.IsDBNull(22))
            {
                rangeType = reader.GetInt32(22);
            }
            if (!reader.IsDBNull(23))
            {
                min = reader.GetString(23);
            }
            if (!reader.IsDBNull(24))
            {
                max = reader.GetString(24);
            }
            if (!reader.IsDBNull(25))
            {
                rangeDescription = reader.GetString(25);
            }
            if (!reader.IsDBNull(26))
            {
                convertToUserUnits = reader.GetBoolean(26);
            }


            Range range = null;
            // A Range is built only when rangeType is nonzero. Min and max are passed on as the
            // strings read from the row.
            if (rangeType != 0)
            {
                range = new Range(rangeType, min, max, rangeDescription, convertToUserUnits);
            }

            ISwitch parameterSwitch = null;
            // Get the switch and range objects
            if (switchId != -1)
            {
                // Any switch id other than -1, including 0, is looked up through SwitchFactory.
                parameterSwitch = switchFactory_.GetSwitch(switchId);
            }

            
            // Create the property reference
            return new Parameter(
                partNumber, 
                propNumber,
                propName, 
                propDescription,
                size,
                GetControlType(ctrlType),
                helpDescription,
                parameterSwitch,
                bitLocation,
                maskId,
                dataType,
                powerCycleRequired,
                xmlFile,
                XPath,
                getMethod,
                setMethod,
                tempSetMethod,
                range,
                partPropertyUnitType,
                valueRequired,
                valueRequiredMask,
                userLevel,
                unitCategory);
            
        }

        /// <summary>
        /// Gets the type of the control.
        /// </summary>
        /// <param name="controlType">Type of the control.</param>
        /// <returns></returns>
        private ControlType GetControlType(string controlType)
        {
            // The enum type is resolved by name at run time. Enum.Parse is case-sensitive and
            // throws ArgumentException for an unknown name or an empty string, so a row with a
            // NULL CtrlType makes ReadNextParameter throw.
            return (ControlType)Enum.Parse(Type.GetType(Strings.Names.NetworkModelNamespace + ".ControlType"), controlType);
        }

        /// <summary>
        /// Gets the properties command setup.
        /// </summary>
        /// <param name="dbConnection">The db connection.</param>
        /// <returns></returns>
        private SqlCeCommand GetPropertiesCommandSetup(SqlCeConnection dbConnection, bool byProperty)
        {
            SqlCeCommand getPropertyCommand = new SqlCeCommand();
            getPropertyCommand.Connection = dbConnection;
            StringBuilder sqlCommand = new StringBuilder();
            // The WHERE condition on PropNameLang.LanguageCode drops any part property without a
            // name row in the bound language, even though that table is joined with LEFT JOIN.
            sqlCommand.Append(@"SELECT PartProperties.PartNum AS PartNum, PartProperties.PropNum AS PropNum, 
                PropNameLang.PropName AS PropName, PropNameLang.PropDesc AS PropDesc, 
                Properties.PropSize AS Size, Properties.CtrlType AS CtrlType, Help.Help AS HelpString,
                PropertyXmlStorage.XmlFile As FileName, PropertyXmlStorage.XPath As XPath, 
                Properties.PowerCycleRequired AS PowerCycleRequired, 
                Properties.ReqReadUserLvl AS RequiredReadLevel, 
                Properties.ReqWriteUserLvl AS RequiredWriteLevel, 
                Properties.MinFirmwareLvl AS MinimumFirmwareVersion, 
                PartProperties.DefaultValue AS DefaultValue, 
                Properties.SwitchId, Properties.DataType, 
                Properties.RmiGetMethod, Properties.RmiSetPermanentMethod,
                Properties.RmiSetTemporaryMethod, PartProperties.UnitType,
                PartProperties.ValueRequired, PartProperties.ValueRequiredMask,
                PartProperties.RangeType, RangeTypes.MinValue, RangeTypes.MaxValue, 
                RangeTypes.Description, RangeTypes.ConvertToUserUnits
                FROM PartProperties 
                LEFT JOIN Properties ON PartProperties.PropNum = Properties.PropNum 
                LEFT JOIN Help ON Properties.HelpId = Help.HelpId 
                LEFT JOIN PropName ON Properties.PropNameId = PropName.PropNameId 
                LEFT JOIN PropNameLang ON PropName.PropNameId = PropNameLang.PropNameId 
                LEFT JOIN PropertyXmlStorage ON PartProperties.PartNum = PropertyXmlStorage.PartNum 
                    AND PartProperties.PropNum = PropertyXmlStorage.PropNum
                LEFT JOIN RangeTypes ON PartProperties.RangeType = RangeTypes.RangeType 
                WHERE PartProperties.PartNum = @partNum AND PropNameLang.LanguageCode = @languageCode ");

            if (byProperty)
            {
                // Each fragment ends with a space so that the ORDER BY clause appended next stays
                // separated.
                sqlCommand.Append(@"AND PartProperties.PropNum = @parameterNum ");
            }

            sqlCommand.Append(@"ORDER BY PartProperties.PartNum, PartProperties.PropNum;");

            getPropertyCommand.CommandText = sqlCommand.ToString();
            getPropertyCommand.CommandType = System.Data.CommandType.Text;
            getPropertyCommand.Parameters.Add(new SqlCeParameter("@partNum", System.Data.SqlDbType.NVarChar, 50));
            // The language code is bound once here, and a null code becomes an empty string; a
            // later change to languageCode_ would not reach the prepared commands.
            getPropertyCommand.Parameters.Add(new SqlCeParameter("@languageCode", System.Data.SqlDbType.NVarChar, 50)).Value = languageCode_ ?? "";
            if (byProperty)
            {
                getPropertyCommand.Parameters.Add(new SqlCeParameter("@parameterNum", System.Data.SqlDbType.NVarChar, 50));                
            }
            // Prepare runs after all parameters are declared, and later calls only change
            // parameter values.
            getPropertyCommand.Prepare();
            return getPropertyCommand;
        }

        #endregion

        /// <summary>
        /// Value-type key for the cache, so two keys built from equal strings find the same entry.
        /// </summary>
        private class ParameterKey
        {
            private string partNumber_;
            private string propertyNumber_;

            /// <summary>
            /// Initializes a new instance of the <see cref="ParameterKey"/> class.
            /// </summary>
            /// <param name="partNumber">The part number.</param>
            /// <param name="propertyNumber">The property number.</param>
            public ParameterKey(string partNumber, string propertyNumber)
            {
                partNumber_ = partNumber;
                propertyNumber_ = propertyNumber;
            }

            /// <summary>
            /// Gets the part number.
            /// </summary>
            /// <value>The part number.</value>
            public string PartNumber
            {
                get { return partNumber_; }
            }

            /// <summary>
            /// Gets the property number.
            /// </summary>
            /// <value>The property number.</value>
            public string PropertyNumber
            {
                get { return propertyNumber_; }
            }

            /// <summary>
            /// Determines whether the specified <see cref="T:System.Object"></see> is equal to the current <see cref="T:System.Object"></see>.
            /// </summary>
            /// <param name="obj">The <see cref="T:System.Object"></see> to compare with the current <see cref="T:System.Object"></see>.</param>
            /// <returns>
            /// true if the specified <see cref="T:System.Object"></see> is equal to the current <see cref="T:System.Object"></see>; otherwise, false.
            /// </returns>
            public override bool Equals(object obj)
            {
                if (obj == null)
                {
                    return false;
                }

                if (!(obj is ParameterKey))
                {
                    return false;
                }

                ParameterKey key = (ParameterKey)obj;
                // String.Equals is ordinal and case-sensitive, so "1" and "01" or "a" and "A" are
                // different keys.
                return partNumber_.Equals(key.PartNumber) && propertyNumber_.Equals(key.PropertyNumber);
            }

            /// <summary>
            /// Returns a hash code for this instance.
            /// </summary>
            /// <returns>
            /// A hash code for this instance, suitable for use in hashing algorithms and data structures like a hash table.
            /// </returns>
            public override int GetHashCode()
            {
                // The hash equals 29 + 17 × (part hash + property hash), wrapping on overflow.
                // Swapping the two strings gives the same hash, but Equals still tells those keys
                // apart.
                return 29 + partNumber_.GetHashCode() * 17 + propertyNumber_.GetHashCode() * 17;                
            }            
        }
    }
}
