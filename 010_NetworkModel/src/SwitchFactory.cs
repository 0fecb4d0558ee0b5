/*
 * Builds switch objects from a SQL Server Compact database. A prepared query lists the digit ids
 * belonging to a switch, and a DigitFactory sharing the same connection and language code builds
 * each digit. The command is prepared once in the constructor and reused on every GetSwitch call.
 */
using System.Data;
using System.Data.SqlServerCe;
using Ixbeza.IEC61131.NetworkModel;

namespace Ixbeza.IEC61131.NetworkModel
{
	internal class SwitchFactory
	{
		private string languageCode_;
		private DigitFactory digitFactory_;
		private SqlCeCommand getSwitchCommand_;


		private SqlCeDataReader dataReader_; 

		public SwitchFactory(SqlCeConnection dbConnection, string languageCode)
		{
			languageCode_ = languageCode;
			getSwitchCommand_ = SetupSwitchCommand(dbConnection);
			digitFactory_ = new DigitFactory(dbConnection, languageCode);
		}

		public ISwitch GetSwitch(int switchId)
		{
			// -1 means no switch, so no query runs and null is returned.
			if (switchId == -1)
			{
				return null;
			}

			getSwitchCommand_.Parameters["@switchId"].Value = switchId;
			dataReader_ = getSwitchCommand_.ExecuteReader();
			// The four slots are indexed directly by DigitId, so ids must be 0 to 3, and slots the
			// query does not fill stay null; for example, rows with DigitId 0 and 2 leave slots 1
			// and 3 null.
			IDigit[] digits = new Digit[4];
			int digId = -1;

			if (dataReader_.Read())
			{
				do
				{
					digId = dataReader_.GetInt32(1);
					
					digits[digId] = digitFactory_.GetDigit(switchId, digId);
				}while (dataReader_.Read());
			}
			dataReader_.Close();

			return new Switch(switchId, digits);
		}

		private SqlCeCommand SetupSwitchCommand(SqlCeConnection dbConnection)
		{
			SqlCeCommand command = new SqlCeCommand();

			command.Connection = dbConnection;

			command.CommandText = 
				@"SELECT SwitchDigit.SwitchId, SwitchDigit.DigitId
                                    FROM SwitchDigit 
                                    WHERE SwitchDigit.SwitchId = @switchId";

			command.Parameters.Add("@switchId", System.Data.SqlDbType.Int);
			
			command.Prepare();

			return command;
		}

	}
}
