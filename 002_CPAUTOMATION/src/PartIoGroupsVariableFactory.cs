/*
 * Looks up a part number's I/O sizes in the PartIO table of a SQL Server Compact database and
 * returns them as a PartIoSizes. The constructor builds one parameterized query on the connection
 * manager's connection. GetIoSizes reuses that query for each lookup by setting the part number
 * and reading the result. Digital counts are passed through as read, while analog counts are
 * multiplied by 8.
 */
using System;
using Ixbeza.IEC61131.IdeUtil;
using System.Data;
using System.Data.SqlServerCe;

namespace Ixbeza.IEC61131.Automation
{
    class PartIoGroupsVariableFactory 
    {
        private const int digitalInByteIndex_ = 0;
        private const int digitalOutByteIndex_= 1;
        private const int analogInByteIndex_ = 2;
        private const int analogOutByteIndex_ = 3;

        private SqlCompactDBConnectionManager connectionManager_;
        private SqlCeCommand getIoByPartCommand_;

        public PartIoGroupsVariableFactory(SqlCompactDBConnectionManager connectionManager)
        {
            connectionManager_ = connectionManager;
            // Must follow the assignment above, because SetupGetIoByPartCommand reads
            // connectionManager_.Connection.
            getIoByPartCommand_ = SetupGetIoByPartCommand();
        }

        private SqlCeCommand SetupGetIoByPartCommand()
        {
            SqlCeCommand cmd = new SqlCeCommand();
            
            cmd.Connection = connectionManager_.Connection;
            
            cmd.CommandText = 
                                    @"SELECT PartIO.TotalDigitalInBytes, PartIO.TotalDigitalOutBytes, 
                                        PartIO.AnalogInputs, PartIO.AnalogOutputs
                                    FROM PartIO
                                    WHERE PartIO.PartNum = @partNumber;";

            // Only the parameter's type and size are fixed here; GetIoSizes assigns its value
            // before each run.
            cmd.Parameters.Add("@partNumber", SqlDbType.NVarChar, 50);

            return cmd;
        }

        public PartIoSizes GetIoSizes(String partNumber)
        {
            int digitalInputs = 0;
            int digitalOutputs = 0;
            int analogInputs = 0;
            int analogOutputs = 0;

            getIoByPartCommand_.Parameters["@partNumber"].Value = partNumber;

            // This method does not open the connection, so the command's connection must already
            // be usable.
            SqlCeDataReader reader = getIoByPartCommand_.ExecuteReader();
            // When several rows match, each overwrites the last, so the final row wins. No match
            // leaves all four sizes at 0. A NULL column keeps its previous value.
            while (reader.Read())
            {
                if (!reader.IsDBNull(0))
                {
                    digitalInputs = reader.GetInt32(0);
                }

                if (!reader.IsDBNull(1))
                {
                    digitalOutputs = reader.GetInt32(1);
                }

                if (!reader.IsDBNull(2))
                {
                    // For example, a stored 2 becomes 16.
                    analogInputs = reader.GetInt32(2)*8;       // Convert to bits
                }

                if (!reader.IsDBNull(3))
                {
                    analogOutputs = reader.GetInt32(3)*8;      // Convert to bits
                }

            }
            reader.Close();

            return new PartIoSizes(  digitalInputs,
                                     digitalOutputs,
                                     analogInputs,
                                     analogOutputs);
        }

    }
}
