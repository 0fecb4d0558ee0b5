/*
 * Turns a unit type number into an IUserUnit holding a conversion factor, a resolution, a control
 * property number and a lookup table from control values to display text. The constructor stores
 * the language code and then prepares one query with that language already bound, so the language
 * is fixed for the factory's lifetime. GetUserUnits answers from a per-unit-type cache, or else
 * runs the query, folds all returned rows into one UserUnits object, and caches it.
 */
using System.Collections.Generic;

namespace Ixbeza.IEC61131.NetworkModel
{
    /// <summary>
    /// Provides the ability to calculate user units depending upon the
    /// configured control type value.  
    /// </summary>
    public class UserUnitFactory
    {
        #region Constructors

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="dbConnection">The connection to the database.</param>
        /// <param name="languageCode">The language to retrieve labels based on the users preference.</param>
        public UserUnitFactory(System.Data.SqlServerCe.SqlCeConnection dbConnection, string languageCode)
        {
            // This must come before the command setup, which reads languageCode_ when binding
            // @languageCode.
            languageCode_ = languageCode;
            getUnitCommand_ = GetUnitsCommandSetup(dbConnection);
        }

        #endregion

        #region Public Methods
        /// <summary>
        /// GetUserUnits method.
        /// </summary>
        /// <param name="unitType">The type of unit to retrieve the user units for.</param>
        /// <returns>Returns a WorkingUnits object associated with the specified unit type.</returns>
        public IUserUnit GetUserUnits(int unitType)
        {
            // A unit type that returned no rows is still cached, so the database is read at most
            // once for each unit type.
            if (unitHash_.ContainsKey(unitType))
            {
                return unitHash_[unitType];
            }

            // Setup the sql command object
            getUnitCommand_.Parameters["@unitType"].Value = unitType;

            System.Data.SqlServerCe.SqlCeDataReader rs = getUnitCommand_.ExecuteReader();

            // These defaults are kept when the query returns no rows: factor 1, resolution 0,
            // control property "-1" and an empty table.
            double conversionFactor_ = 1;
            int resolution = 0;
            string displayText = "";
            string controlPropNum = "-1";
            string controlValue = "";
            Dictionary<string, string> lookupTable = new Dictionary<string, string>();

            while(rs.Read())
            {     
                // Only displayText is reset for each row, so a NULL factor, resolution, control
                // property or control value keeps the last non-NULL value.
                displayText = "";
                if(!rs.IsDBNull(0))
                {
                    rs.GetValue(0);
                    conversionFactor_ = rs.GetDouble(0);
                }
                if(!rs.IsDBNull(1))
                {
                    resolution = rs.GetInt32(1);
                }
                if(!rs.IsDBNull(2))
                {
                    displayText = rs.GetString(2);
                }
                if(!rs.IsDBNull(3))
                {
                    controlPropNum = rs.GetString(3);
                }
                if(!rs.IsDBNull(4))
                {
                    controlValue = rs.GetString(4);
                }

                // Each row adds one entry. Because controlValue carries over, two rows that end up
                // with the same control value make Dictionary.Add throw.
                lookupTable.Add(controlValue, displayText);
            }
            rs.Close();

            // The factor, resolution and control property come from the last row that gave a
            // non-NULL value for each.
            IUserUnit result = new UserUnits(unitType, controlPropNum, lookupTable, conversionFactor_, resolution);
            unitHash_.Add(unitType, result);

            return result;
        }
        #endregion

        #region Private Methods
        private System.Data.SqlServerCe.SqlCeCommand GetUnitsCommandSetup(System.Data.SqlServerCe.SqlCeConnection dbConnection)
        {
            System.Data.SqlServerCe.SqlCeCommand getUnitsCommand = new System.Data.SqlServerCe.SqlCeCommand();
            getUnitsCommand.Connection = dbConnection;

            getUnitsCommand.CommandText = "SELECT UnitConversion.ConversionFactor, UnitConversion.Resolution,\r\n" +
                    "                    UnitConversionLang.DisplayText, UnitConversionLang.ControlPropNum, \r\n" +
                    "                    UnitConversionLang.ControlValue\r\n" +
                    "\t\t\t    FROM UnitConversion\r\n" +
                    "                LEFT JOIN UnitConversionLang ON UnitConversion.UnitType = UnitConversionLang.UnitType\r\n" + 
                    "                WHERE UnitConversion.UnitType = @unitType AND LanguageCode = @languageCode;";

            getUnitsCommand.CommandType = System.Data.CommandType.Text;

            getUnitsCommand.Parameters.Add("@unitType", System.Data.SqlDbType.Int);
            // The language is bound once here, and a null code is sent as an empty string.
            getUnitsCommand.Parameters.Add("@languageCode", System.Data.SqlDbType.NVarChar, 50).Value = languageCode_ ?? "";
            getUnitsCommand.Prepare();
            return getUnitsCommand;
        }
        #endregion

        #region Private Member Variables
        private Dictionary<int, IUserUnit> unitHash_ = new Dictionary<int, IUserUnit>();
        private string languageCode_;
        private System.Data.SqlServerCe.SqlCeCommand getUnitCommand_;
        #endregion
    }
}
