/*
 * Loads a part's LED layout from a SQL Server Compact database into a jagged array of rows and
 * caches it per part number. The constructor prepares three parameterized commands: one for the
 * LED records in a fixed language, and two that read the highest row and column numbers to size
 * the array. GetLedList returns the cached array when present; otherwise it runs the query, builds
 * the array and caches it, even when the result is null.
 */
using System.Text;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlServerCe;

namespace Ixbeza.IEC61131.NetworkModel
{
	internal class LedFactory
	{
        private string languageCode_;
        private SqlCeCommand getLedByPartCommand_;
        private SqlCeCommand maxRowsByPartCommand_;
        private SqlCeCommand maxColumnsByPartCommand_;
		/// <summary>
		/// Keyed by part number; null is stored for parts without a layout, so the database is
		/// queried only once per part.
		/// </summary>
		private Dictionary<string, ILed[][]> ledHash_ = new Dictionary<string, ILed[][]>();

        public LedFactory(SqlCeConnection dbConnection, string languageCode)
        {
            languageCode_ = languageCode;
            getLedByPartCommand_ = GetLedByPartCommandSetup(dbConnection);
            SetupRowsCommands(dbConnection);
        }

        private SqlCeCommand GetLedByPartCommandSetup(SqlCeConnection dbConnection)
        {
            SqlCeCommand command = new SqlCeCommand();
            command.Connection = dbConnection;
            
            StringBuilder sb = new StringBuilder();
            sb.Append("SELECT PartLED.PartNum, PartLED.LEDName, ");
            sb.Append(@"
                PartLED.RedLight, PartLEDLang.LEDDesc , 
                PartLed.LedRow, PartLed.LedColumn, PartLed.Mask
                FROM PartLED 
                JOIN PartLEDLang ON PartLED.PartNum = PartLEDLang.PartNum 
                AND PartLED.LEDName = PartLEDLang.LEDName 
                WHERE PartLED.PartNum = @partNum AND PartLEDLang.LanguageCode = @languageCode");
            sb.Append("\r\n");
            sb.Append("ORDER BY PartLED.LedRow, PartLED.LedColumn");
            command.CommandText = sb.ToString();
            command.CommandType = CommandType.Text;
            command.Parameters.Add(new SqlCeParameter("@partNum", SqlDbType.NVarChar, 50));
            command.Parameters.Add(new SqlCeParameter("@languageCode", SqlDbType.NVarChar, 50));
            // The language is bound once here, so every later query uses the language given to the
            // constructor.
            command.Parameters["@languageCode"].Value = languageCode_ ?? "";
            // Prepared once and reused: GetLedList changes only the @partNum value on each call.
            command.Prepare();

            return command;
        }

        public ILed[][] GetLedList(string partNumber)
        {
            if (getLedByPartCommand_ == null)
            {
                return null;
            }

            // Check our cache
            if (ledHash_.ContainsKey(partNumber))
            {
                return ledHash_[partNumber];
            }

            getLedByPartCommand_.Parameters["@partNum"].Value = partNumber;
            SqlCeDataReader reader = getLedByPartCommand_.ExecuteReader();

            ILed[][] retVal = ReadLedsFromDatabase(reader, partNumber);
            ledHash_.Add(partNumber, retVal);
            
            return retVal;
        }

        private ILed[][] ReadLedsFromDatabase(SqlCeDataReader reader, string partNumber)
        {
            // Retrieve the data from the database
            // The data is returned to us sorted first by LED row and then by LED column.
            string name = "";
            bool red = false;
            string desc = "";
            short mask = 0;
            // Array size comes from the highest LedRow and LedColumn; either being 0, which also
            // covers no rows or a failed query, means no layout.
            int maxRows = GetMaxRows(partNumber);
            int maxColumns = GetMaxColumns(partNumber);

            if (maxRows == 0 || maxColumns == 0)
            {
                return null;
            }

            bool isLastRecord = false;

            // Load the first record
            if (!reader.Read())
            {
                // If there isn't a record return null
                return null;
            }

            // row indexes the output array; records must arrive ordered by LedRow, as the query
            // sorts them.
            int row = 0;
            int col = 0;
            ILed[][] retVal = new ILed[maxRows][];
            do
            {
                // Each row gets room for the highest column count; a row with fewer LEDs leaves
                // null entries at its end.
                retVal[row] = new ILed[maxColumns];
                col = 0;
                do
                {
                    desc = "";
                    if (!reader.IsDBNull(1))
                    {
                        name = reader.GetString(1);
                    }

                    if (!reader.IsDBNull(2))
                    {
                        red = reader.GetBoolean(2);
                    }

                    if (!reader.IsDBNull(3))
                    {
                        desc = reader.GetString(3);
                    }

                    if (!reader.IsDBNull(6))
                    {
                        mask = reader.GetInt16(6);
                    }


                    // LEDs are placed in arrival order within the row; the LedColumn value itself
                    // is not read, only the ordering by it.
                    Led led = new Led(red, name, desc, partNumber, (ulong)mask);
                    retVal[row][col] = led;
                    col++;

                    // Reading ahead drives both loops: the inner loop goes on while the next
                    // record's LedRow equals row + 1, since LedRow starts at 1. With LedRow values
                    // 1, 1, 2 the first two LEDs fill row 0 and the third starts row 1.
                    isLastRecord = !reader.Read();
                } while (!isLastRecord && row == (reader.GetInt32(4) - 1));

                // A gap in LedRow numbers does not leave an empty row in between: rows 1 and 3
                // fill array slots 0 and 1, and the last slot stays null.
                row++;

            } while (!isLastRecord);

            reader.Close();

            return retVal;
        }

        private void SetupRowsCommands(SqlCeConnection dbConnection)
        {
            maxRowsByPartCommand_ = new SqlCeCommand();
            maxRowsByPartCommand_.Connection = dbConnection;
            // Sorting descending makes ExecuteScalar return the first record's LedRow, which is
            // the highest row number.
            maxRowsByPartCommand_.CommandText = "SELECT LedRow FROM PartLed WHERE PartNum = @partNum ORDER BY LedRow DESC;";
            maxRowsByPartCommand_.Parameters.Add("@partNum", SqlDbType.NVarChar, 50);
            maxRowsByPartCommand_.Prepare();

            maxColumnsByPartCommand_ = new SqlCeCommand();
            maxColumnsByPartCommand_.Connection = dbConnection;
            maxColumnsByPartCommand_.CommandText = "SELECT LedColumn FROM PartLed WHERE PartNum = @partNum ORDER BY LedColumn DESC;";
            maxColumnsByPartCommand_.Parameters.Add("@partNum", SqlDbType.NVarChar, 50);
            maxColumnsByPartCommand_.Prepare();
        }

        private int GetMaxRows(string partNumber)
        {
            try
            {
                maxRowsByPartCommand_.Parameters[0].Value = partNumber;
                // With no matching rows ExecuteScalar returns null and the cast throws; that and
                // any other failure are swallowed and reported as 0.
                return (int)maxRowsByPartCommand_.ExecuteScalar();
            }
            catch
            {
            }

            return 0;
        }

        private int GetMaxColumns(string partNumber)
        {
            try
            {
                maxColumnsByPartCommand_.Parameters[0].Value = partNumber;
                return (int)maxColumnsByPartCommand_.ExecuteScalar();
            }
            catch
            {
            }

            return 0;
        }
    }
}
