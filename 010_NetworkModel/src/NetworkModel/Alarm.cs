/*
 * Two read-only implementations of IAlarm. Alarm returns the four values given to its constructor.
 * AlarmNotFound keeps only the code it was asked for and answers with fixed placeholder strings
 * from NetworkModelStrings for severity and description, plus an empty long description.
 */
namespace Ixbeza.IEC61131.NetworkModel {
	internal class AlarmNotFound: IAlarm {
		private string code_;
		public AlarmNotFound(string code){
			code_ = code;
		}

		public string Code{
			get{
				return code_;
			}
		}
		public string Severity{
			get{
				return NetworkModelStrings.Unknown;
			}
		}
		public string Description{
			get{
				return NetworkModelStrings.UnknownAlarm;
			}
		}
		public string LongDescription{
			get{
				return "";
			}
		}
	}
	internal class Alarm: IAlarm {
		private string code_;
		private string severity_;
		private string description_;
		private string longDescription_;
		public Alarm(string code, string severity, string description, string longDescription){
			code_ = code;
			severity_ = severity;
			description_ = description;
			longDescription_ = longDescription;
		}

		public string Code{
			get{
				return code_;
			}
		}
		public string Severity{
			get{
				return severity_;
			}
		}
		public string Description{
			get{
				return description_;
			}
		}
		public string LongDescription{
			get{
				return longDescription_;
			}
		}

	}
}
