/*
 * Builds the selectable choices for a device property. A SQL Server Compact command is prepared
 * once per instance with the language code bound, and each lookup reuses it and sets only the
 * property number. GetChoiceCollection first uses switch-digit choices when a non-negative digit
 * is given. It then falls back to the database rows, and finally to an empty collection, so it
 * never returns null.
 */
using System;
using System.Text;
using System.Data;
using System.Data.SqlServerCe;
using Ixbeza.IEC61131.IdeUtil;

namespace Ixbeza.IEC61131.NetworkModel
{
    public class ChoiceFactory
    {
        /// <summary>
        /// Read by GetChoiceCommandSetup, so it must be set before that call in the constructor.
        /// </summary>
        string languageCode_;

        SqlCeCommand getChoiceCommand_;

        public ChoiceFactory(SqlCeConnection dbConnection, string languageCode)
        {
            languageCode_ = languageCode;
            getChoiceCommand_ = GetChoiceCommandSetup(dbConnection);
        }

        private SqlCeCommand GetChoiceCommandSetup(SqlCeConnection dbConnection)
        {
            SqlCeCommand commandSelectProperty = new SqlCeCommand();
            commandSelectProperty.Connection = dbConnection;
            StringBuilder strSqlProperty = new StringBuilder();
            // The WHERE filter is on the joined language table, so only property values that have
            // a text row in the requested language come back.
            strSqlProperty.Append(@"SELECT PropertyValues.ValueIndex, PropertyValues.PossibleValue, 
                    PropertyValues.ControlPropNum, PropertyValues.ControlValue, 
                    PropertyValuesLang.DisplayText 
                FROM PropertyValues 
                LEFT JOIN PropertyValuesLang ON PropertyValues.PropNum = PropertyValuesLang.PropNum 
                    AND PropertyValues.PossibleValue = PropertyValuesLang.PossibleValue 
                WHERE PropertyValuesLang.LanguageCode = @languageCode");
            strSqlProperty.Append(@" AND PropertyValues.PropNum = @propNum 
                ORDER BY PropertyValues.ValueIndex;");
            commandSelectProperty.CommandText = strSqlProperty.ToString();
            commandSelectProperty.CommandType = CommandType.Text;
            SqlCeParameter languageParameter = new SqlCeParameter("@languageCode", SqlDbType.NVarChar, 50);
            // A null language code is bound as an empty string.
            languageParameter.Value = languageCode_ ?? "";
            commandSelectProperty.Parameters.Add(languageParameter);
            // The value is left unset here and is filled in by LookupParameterBasedChoices before
            // each execution.
            commandSelectProperty.Parameters.Add(new SqlCeParameter("@propNum", SqlDbType.NVarChar, 50));
            commandSelectProperty.Prepare();
            return commandSelectProperty;
        }

        public ParameterChoiceCollection GetChoiceCollection(string propNumber, DeviceNode node, ParameterFactory parameterfactory, int digit)
        {
            ParameterChoiceCollection retVal = null;

            // A negative digit means the property is not a switch digit and skips straight to the
            // database lookup.
            if (retVal == null && digit >= 0)
            {
                IDeviceInstanceParameter switchParam = node.GetInstanceParameter(parameterfactory.GetParameter(node.NodePart.PartNumber, propNumber));
                if (switchParam.Digits != null)
                {
                    // Picks the single digit's choices; a digit beyond the switch's digit count
                    // throws.
                    retVal = new SwitchDigitChoiceCollection(switchParam.Digits[digit]);
                }
                else
                {
                    // When the switch has no digits, this only logs, and the database lookup below
                    // still runs.
                    Console.WriteLine("Database error: Loading Switch For " + node.NodePart.PartNumber + " - " + propNumber);
                }
            }

            if (retVal == null)
            {
                retVal = LookupParameterBasedChoices(propNumber, node, parameterfactory);
            }

            if (retVal == null)
            {
                retVal = new EmptyParameterCollection();
            }

            return retVal;
        }

        public ParameterChoiceCollection GetEmptyCollection()
        {
            return new EmptyParameterCollection();
        }

        /// <summary>
        /// The first row's ControlPropNum decides the collection type. When it is null or "-1", the
        /// choices are independent. Any other value names the parameter whose instance value the
        /// choices depend on. No rows gives null.
        /// </summary>
        private ParameterChoiceCollection LookupParameterBasedChoices(string propNumber, DeviceNode node, ParameterFactory parameterfactory)
        {
            getChoiceCommand_.Parameters["@propNum"].Value = propNumber;
            SqlCeDataReader reader = getChoiceCommand_.ExecuteReader();
            ParameterChoiceCollection retVal = null;

            int valueIndex = 0; string possibleValue = ""; string controlProp = ""; string controlValue = ""; string displayText = "";

            if (reader.Read())
            {
                if (!reader.IsDBNull(2))
                {
                    if (String.Compare(reader.GetString(2), "-1") == 0)
                    {
                        retVal = new IndependentParameterChoiceCollection();
                    }
                    else
                    {
                        retVal = new ParameterDependentParameterChoiceCollection(node.GetInstanceParameter(parameterfactory.GetParameter(node.NodePart.PartNumber, reader.GetString(2))));
                    }
                }
                else
                {
                    retVal = new IndependentParameterChoiceCollection();
                }

                do
                {
                    /*
                     * reader[0] is ValueIndex
                     * reader[1] is PossibleValue
                     * reader[2] is ControlPropNum
                     * reader[3] is ControlValue
                     * reader[4] is DisplayText
                     */
                    displayText = "";
                    // A null column keeps the value from the previous row, except displayText,
                    // which is reset to empty for each row.
                    if (!reader.IsDBNull(0))
                        valueIndex = reader.GetInt32(0);
                    if (!reader.IsDBNull(1))
                        possibleValue = reader.GetString(1);
                    if (!reader.IsDBNull(2))
                        controlProp = reader.GetString(2);
                    if (!reader.IsDBNull(3))
                        controlValue = reader.GetString(3);
                    if (!reader.IsDBNull(4))
                        displayText = reader.GetString(4);
                    retVal.AddComboValue(new ParameterComboValue(valueIndex, possibleValue, displayText, controlProp, controlValue));
                } while (reader.Read());
            }
            // When the query returns no rows, retVal stays null and GetChoiceCollection falls back
            // to an empty collection.
            reader.Close();

            return retVal;
        }
    }
}
