/*
 * Publishes the fixed default range -10 to 10 through two read-only static properties.
 */
namespace Ixbeza.IEC61131.NetworkModel {


	public static class AnalogIoConstants {
		private const int defaultMin_ = -10;
		private const int defaultMax_ = 10;
		public static int DefaultMin{
			get{
				return defaultMin_;
			}
		}
		public static int DefaultMax{
			get{
				return defaultMax_;
			}
		}
	}
}
