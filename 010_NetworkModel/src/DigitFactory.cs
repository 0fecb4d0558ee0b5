/*
 * Builds IDigit objects from a SQL Server Compact database, with names and choice labels in one
 * language. The constructor stores the language code and then prepares one parameterized query
 * that every GetDigit call reuses. Each call binds a switch and digit ID and reads the joined
 * rows. Fields common to the digit come from the first row, and each row adds one choice, keyed by
 * its display text. If no SwitchDigit row matches, the call returns null.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Text;
using System.Data.SqlServerCe;
using Ixbeza.IEC61131.NetworkModel;

namespace Ixbeza.IEC61131.NetworkModel
{
    internal class DigitFactory
    {
        /// <summary>
        /// Read only in SetupDigitCommand, so the language is fixed into the prepared command when
        /// the object is built.
        /// </summary>
        private string languageCode_;
        private SqlCeCommand getDigitCommand_;

        /// <summary>
        /// Holds the reader of the current GetDigit call, which closes it before returning.
        /// </summary>
        private SqlCeDataReader dataReader_;

        public DigitFactory(SqlCeConnection dbConnection, string languageCode)
        {
            // Must come before SetupDigitCommand, which reads this field to fill @languageCode.
            languageCode_ = languageCode;
            getDigitCommand_ = SetupDigitCommand(dbConnection);
        }

        /*-----------------------------------------------------
         * 
         * GetDigit()
         *
         *-----------------------------------------------------
         * 
         * Purpose:
         *		This function will query the digit choice
         *		list for the digit that is associated with 
         *		the switch and digit passed into this method.
         *
         *-----------------------------------------------------
         * Inputs:
         *		int switchId - is the ID of the switch in the
         *			configuration is
         *		int digitId - is the ID of the digit for this
         *			configuration.
         *-----------------------------------------------------
         *
         * Returns: Digit value for the configuration passed in.
         *
         *-----------------------------------------------------*/
        public IDigit GetDigit(int switchId, int digitId)
        {
            // The prepared command is shared between calls, so each call overwrites both ID values
            // before executing.
            getDigitCommand_.Parameters["@switchId"].Value = switchId;
            getDigitCommand_.Parameters["@digitId"].Value = digitId;

            dataReader_ = getDigitCommand_.ExecuteReader();

            int digitVal = -1;
            short defaultVal = 255;
            string choiceName ="";

            String digitName = "";
            String digitDescription = "";

            IDigit ret_val = null;

            int startBit = -1;
            int digitBitsInUse = -1;

            int userLevelToReadValue = 0;
            int userLevelToWriteValue = 0;

            // With no row, ret_val stays null, so an unknown switch or digit yields null.
            if (dataReader_.Read())
            {
                // Columns 0 and 1 come from a left join on the language table and are null when no
                // translation exists, leaving empty strings.
                if (!dataReader_.IsDBNull(0))
                {
                    digitName = dataReader_.GetString(0);
                }

                if (!dataReader_.IsDBNull(1))
                {
                    digitDescription = dataReader_.GetString(1);
                }

                // Columns 5 to 8 come from SwitchDigit and repeat on every joined row, so only the
                // first row is read for them.
                if (!dataReader_.IsDBNull(5))
                {
                    startBit = dataReader_.GetInt32(5);
                }

                if (!dataReader_.IsDBNull(6))
                {
                    digitBitsInUse = dataReader_.GetInt32(6);
                }

                if (!dataReader_.IsDBNull(7))
                {
                    userLevelToReadValue = dataReader_.GetInt32(7);
                }

                if (!dataReader_.IsDBNull(8))
                {
                    userLevelToWriteValue = dataReader_.GetInt32(8);
                }

                Dictionary<string, IDigitChoice> digitList = new Dictionary<string, IDigitChoice>();

                // do-while, not while, because the first row was already read above and must also
                // be counted as a choice.
                do
				{
					// Reset per row so a choice with no translation gets an empty name rather than
					// the previous row's name.
					choiceName = "";
					// Column 2 is ChoiceIndex. It is null when the digit has no SwitchDigitChoice
					// rows, so such a digit gets an empty choice dictionary.
					if (!dataReader_.IsDBNull(2))
					{
                        // digitVal takes ChoiceIndex, while defaultVal below takes the DigitValue
                        // column.
                        digitVal = dataReader_.GetInt32(2);

                        if (!dataReader_.IsDBNull(3))
						{
							choiceName = dataReader_.GetString(3);
						}

                        if (!dataReader_.IsDBNull(4))
						{
							// defaultVal is not reset per row, so a null DigitValue keeps the
							// previous row's value, or 255 on the first row.
							defaultVal = dataReader_.GetInt16(4);
						}

                        // Dictionary.Add throws on a duplicate key. For example, two choices with
                        // the same display text, or two without a translation (both ""), end the
                        // call with an exception.
                        digitList.Add(choiceName, new DigitChoice(digitVal, defaultVal, choiceName));
					}
                } while (dataReader_.Read());

		        ret_val = new Digit(digitId, startBit, digitBitsInUse, digitName, digitDescription, digitList, 
                                        userLevelToReadValue, userLevelToWriteValue);
               
            }

            // The reader is closed so the shared command can be executed again on the next call.
            dataReader_.Close();

            return ret_val;
        }

        /*-----------------------------------------------------
         * 
         * SetupDigitCommand()
         *
         *-----------------------------------------------------
         * 
         * Purpose:
         *		This function will setup the command needed to
         *		get the digit choices in the correct language.
         *
         *-----------------------------------------------------
         * Inputs:
		 *		SqlCeConnection dbConnection - Connection to the
		 *			databse containing the switches and digit
		 *			choices.
         *-----------------------------------------------------
         *
         * Returns: Command that can be used to retrieve the
         *      digit choices.
         *
         *-----------------------------------------------------*/

        private SqlCeCommand SetupDigitCommand(SqlCeConnection dbConnection)
        {
            SqlCeCommand command = new SqlCeCommand();

            command.Connection = dbConnection;
            // Left joins keep the SwitchDigit row when a translation or choice is missing. The
            // query returns one row per choice, or a single row when there are none.
            command.CommandText =
                @"SELECT SwitchDigitLang.DigitName, SwitchDigitLang.DigitDesc,
                    SwitchDigitChoice.ChoiceIndex, SwitchDigitChoiceLang.DisplayText,
                    SwitchDigitChoice.DigitValue, SwitchDigit.StartBit, SwitchDigit.DigLength,
                    SwitchDigit.ReqReadUserLvl, SwitchDigit.ReqWriteUserLvl
                FROM SwitchDigit 
                LEFT JOIN SwitchDigitLang ON SwitchDigit.SwitchId = SwitchDigitLang.SwitchId 
                    AND SwitchDigit.DigitId = SwitchDigitLang.DigitId 
                    AND SwitchDigitLang.LanguageCode = @languageCode
                LEFT JOIN SwitchDigitChoice ON SwitchDigit.SwitchId = SwitchDigitChoice.SwitchId 
                    AND SwitchDigit.DigitId = SwitchDigitChoice.DigitId 
                LEFT JOIN SwitchDigitChoiceLang ON SwitchDigitChoice.SwitchId = SwitchDigitChoiceLang.SwitchId
                    AND SwitchDigitChoice.DigitId = SwitchDigitChoiceLang.DigitId
                    AND SwitchDigitChoice.ChoiceIndex = SwitchDigitChoiceLang.ChoiceIndex
                    AND SwitchDigitChoiceLang.LanguageCode = @languageCode
                WHERE SwitchDigit.SwitchId = @switchId AND SwitchDigit.DigitId = @digitId";

            command.Parameters.Add("@switchId", System.Data.SqlDbType.Int);
            command.Parameters.Add("@digitId", System.Data.SqlDbType.Int);
            // A null language code is bound as an empty string. The one parameter serves both
            // language joins.
            command.Parameters.Add("@languageCode", System.Data.SqlDbType.NVarChar, 50).Value = languageCode_ ?? "";
            // Prepared once here so later GetDigit calls only rebind values.
            command.Prepare();

            return command;
        }
    }
}
