using System.IO;
using System.Text;

namespace Ixbeza.IEC61131.RMI.Util
{
	// Use this derived class to specify an encoding for an XML serialization.

	public class StringWriterWithEncoding : System.IO.StringWriter
	{
		protected Encoding encoding_;
		protected StringBuilder sb_;
		
		public StringWriterWithEncoding( StringBuilder sb, Encoding encoding ) : base( sb )
		{
			this.encoding_ = encoding;
		}

		public override Encoding Encoding{ get { return encoding_; } }
	}
}
