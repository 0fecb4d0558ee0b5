using System.IO;
using System.Text;
using System.Xml;
using System.Xml.Serialization;

namespace Ixbeza.IEC61131.RMI.Util
{
	// Each message is formatted as a SOAP envelope:
	//
	// <?xml version="1.0" encoding="UTF-8"?>
	// <soap:Envelope xmlns:soap="http://schemas.xmlsoap.org/soap/envelope/">
	//   <soap:Header transID="5"/>
	//   <soap:Body obj="fooName">
	//     <fooResponse>
	//       <foo>true</foo>
	//     </fooResponse>
	//   </soap:Body>
	// </soap:Envelope>
	//
	// The Header tag has an attribute for a transaction ID that is used
	// to correlate a reply with a request.  
	//
	// The Body tag has an attribute that indicates what type of body to expect.  
	// This string is needed to create an XmlSerializer and deserialize the 
	// body tag.  The string comes from the Name property of an XmlRootAttribute
	// or for spontaneous events, the XmlTypeAttribute.Name property.
	//
	// The bodyObject argument passed into SetBodyObject needs to have the
	// appropriate XMLRootAttribute defined so that SetBodyObject can properly
	// serialize the object.  Also, if the name attribute on this XMLRootAttribute
	// is missing, the returned string will contain an obj="null" attribute
	// which will not match the class on the other side.

	public class YSoapEnvelope: XmlDocument
	{
		protected uint transID_; // Transaction index for this envelope.
	
		public uint transID 
		{
			get 
			{
				return transID_; 
			}
			set
			{
				transID_ = value;
			}
		}
	
		public YSoapEnvelope( uint id )
		{
			transID_ = id;
		}
	
		public YSoapEnvelope( string envelope )
		{
			this.LoadXml( envelope );
			XmlNode tid = Header.Attributes.GetNamedItem( "transID" );
			if( ( tid != null ) && ( tid.Value.Trim().Length > 0 ) ) 
				transID_ = uint.Parse( tid.Value );
			else
				transID_ = 0;
		}
	
		public XmlNode Envelope
		{
			get { return LastChild; }
		}

		public XmlNode Header
		{
			get { return LastChild.FirstChild; }
		}

		public XmlNode Body
		{
			get { return LastChild.LastChild; }
		}
	
		public string SetBodyObject( string action, string bodyXmlString )
		{
			string header = "<?xml version=\"1.0\" encoding=\"UTF-8\"?>";
			header += "<soap:Envelope xmlns:soap=\"http://schemas.xmlsoap.org/soap/envelope/\" >";
			header += "<soap:Header transID=\"" + transID_.ToString() +"\"/>";
			header += "<soap:Body obj=\"" + action +"\">" + bodyXmlString + "</soap:Body></soap:Envelope>";
			return header;
		}
	
		public string SetBodyObject( string action, object bodyObject )
		{
			return SetBodyObject( action, SerializeBodyObject( bodyObject ) );
		}

		// Serialize the body object into an XML string.  The resulting string must
		// not contain schema declarations because setbobyObject will put the
		// body string into another xml document and the schema declarations 
		// are not allowed in the body => they must be declared in the Envelope.
		protected string SerializeBodyObject( object bodyObject )
		{
			StringWriter sw = new StringWriterWithEncoding( new StringBuilder(), Encoding.UTF8 );
			XmlTextWriter xmlw = new NonXsiTextWriter( sw );
			XmlSerializer xs = new XmlSerializer( bodyObject.GetType() );
			xs.Serialize( xmlw, bodyObject );
		
			return sw.ToString();
		}
	}

	// In serializing a specifc class out to XML (like the XMLSerializer does 
	//  just above), xsi and xsd declarations are added unless they are specifc 
	//  overriden.  Rather than over-ride specific properties, this subclass of an
	//  XmlTextWriter is created which overrides all of the start/end of
	//  xml related entries.

	public class NonXsiTextWriter : XmlTextWriter
	{
		private bool _skip;
    
		public NonXsiTextWriter(TextWriter w) : base(w) 
		{}
        
		public NonXsiTextWriter(Stream w, Encoding encoding) : base(w, encoding)
		{}
        
		public NonXsiTextWriter(string filename, Encoding encoding) : base(filename, encoding)
		{}
        
		public override void WriteStartDocument()
		{}

		public override void WriteStartAttribute(string prefix, string localName, string ns)
		{
			if (prefix=="xmlns" && (localName =="xsd" || localName=="xsi"))
				_skip = true;
			else
				base.WriteStartAttribute(prefix, localName, ns);
		}

		public override void WriteString(string text)
		{
			if( !_skip )
				base.WriteString(text);
		}
   
		public override void WriteEndAttribute()
		{
			if (_skip)
				_skip = false;
			else
				base.WriteEndAttribute();
		}
	}
}
