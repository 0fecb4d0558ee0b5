/*
 * Frames UTF-8 SOAP messages over a TCP stream socket. Connect keeps the first resolved address
 * that accepts, WriteMessage sends a string's UTF-8 bytes, and ReadMessage returns one envelope
 * per call from a shared receive buffer. buffer, bytesRead and startOfMessage carry state across
 * ReadMessage calls, so several envelopes that arrive in one receive are handed out one at a time.
 * The shuttingDown_ flag, set by setShuttingDown, makes reads and writes throw, which lets a
 * reader blocked in ReadMessage exit, such as MessageDispatcher's pump.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Xml.Serialization;


namespace Ixbeza.IEC61131.RMI.Util
{
	public class TcpChannel
	{
		/// <summary>
		/// CheckEndOfBuffer tests the raw buffer with these byte forms, while ReadMessage uses the
		/// string forms below to find a message after decoding.
		/// </summary>
		protected static byte[] xmlEndTag = Encoding.UTF8.GetBytes( "</soap:Envelope>" );
		protected static byte[] xmlStartTag = Encoding.UTF8.GetBytes( "<?xml" );
		protected static byte[] whiteSpace = Encoding.UTF8.GetBytes( " \t\r\n" );
		protected const string sXmlStartTag = "<?xml";
		protected const string sXmlEndTag = "</soap:Envelope>";

		protected Socket socket_;
		/// <summary>
		/// bytesRead counts the filled bytes of buffer, and startOfMessage is the byte offset where
		/// the next unreturned message begins.
		/// </summary>
		protected byte[] buffer = new byte[64000];
		protected int bytesRead;
		protected int startOfMessage;
		private bool shuttingDown_;

		public TcpChannel()
		{
			socket_ = null;
		}

		//
		// server    Host name or ip address.
		//           For ip port communication it is sufficent to specify
		//           the remote host's name or address.  Do not specify
		//           in the form of <ipaddress>:<portnumber>.
		//
		//           Correct examples: "192.168.1.111" or "plcserver"
		//

		public TcpChannel( string server, int port )
		{
			Connect(server, port);
		}

		public void Connect( string server, int port )
		{
			// Remove possible leftover connection before accepting new one.
			if( socket_ != null ) {
				Disconnect();
			}

			shuttingDown_ = false;
			bytesRead = startOfMessage = 0;

			// Each address the name resolves to is tried in order, and the first one that connects
			// becomes socket_.
			IPHostEntry hostEntry = Dns.GetHostEntry( server );
			SocketException lastError = null;
			foreach( IPAddress hostAddress in hostEntry.AddressList )
			{
				IPEndPoint endPoint = new IPEndPoint( hostAddress, port );

				Socket newSocket = new Socket( endPoint.AddressFamily, SocketType.Stream, ProtocolType.Tcp );
				try
				{
					newSocket.Connect( endPoint );
				}
				catch( SocketException ex )
				{
					lastError = ex;
					newSocket.Close();
					continue;
				}

				if( newSocket.Connected ) 
				{
					socket_ = newSocket;
					socket_.LingerState = new LingerOption( false, 0 );
					socket_.NoDelay = true;
					socket_.ReceiveBufferSize = 8192;
					// Zero makes Receive block with no timeout until AdjustReceiveTimeout sets
					// another value.
					socket_.ReceiveTimeout = 0;
					socket_.SendBufferSize = 8192;
					socket_.SendTimeout = 1000;

					break;
				}
			}
			// If the host resolves to no addresses, nothing is thrown and socket_ stays null.
			if( socket_ == null && lastError != null )
			{
				throw lastError;
			}
		}

		//
		// Sets the receive timeout adjust variable. 
		// This way, the receive timeout can be set to a certain value after connection if required.
		//
		public void AdjustReceiveTimeout(int timeout)
		{
			if( socket_ != null ) {
				socket_.ReceiveTimeout = timeout;
			}
		}

		public void Disconnect()
		{
			if( socket_ != null ) {
				socket_.Close();

				if( socket_.Connected )
				{
					Console.WriteLine( "Socket failed to disconnect." );
				}
				socket_ = null;
			}
		}

		public bool IsConnected()
		{
			// This only reports whether a socket is held, not whether the peer can still be
			// reached.
			return socket_ != null;
		}

		public void setShuttingDown()
		{
			shuttingDown_ = true;
			if( socket_ != null ) {
				socket_.Shutdown( SocketShutdown.Receive );	// wakes the blocked Receive
			}
		}	

		public void WriteMessage( string s )
		{
			if( s == null )
			{
				throw new Exception("Can not write null sting");
			}

			if( socket_ == null )
			{
				throw new Exception("Socket not connected");
			}

			if( shuttingDown_ )
			{
				throw new Exception("Shutting down");
			}

			byte[] utf8bytes = Encoding.UTF8.GetBytes( s );
			socket_.Send( utf8bytes, utf8bytes.Length, SocketFlags.None );
		}

		public String ReadMessage()
		{
			if( socket_ == null )
			{
				throw new Exception( "Socket not connected" );
			}

			if( shuttingDown_ )
			{
				throw new Exception( "Shutting down" );
			}

			// The socket is read only after every buffered message has been returned; otherwise
			// the next message comes from data already in the buffer.
			if( startOfMessage >= bytesRead )
			{
				bytesRead = 0;
				startOfMessage = 0;
				int n = 0;
				// Receiving continues into the free part of the buffer until the data ends with
				// the envelope end tag, with trailing whitespace ignored.
				do
				{   
					// Must not change location of this line!!
					n = socket_.Receive( buffer, bytesRead, buffer.Length - bytesRead, SocketFlags.None );

					if( n < 0 ) 
					{
						throw new Exception("Bytes read < 0");
					}
					else if( n == 0 && !shuttingDown_ )
					{
						// The controller closed the connection.
						throw new SocketException( (int)SocketError.ConnectionReset );
					}
					else
					{
						bytesRead += n;
					}
				}
				while( !CheckEndOfBuffer() && !shuttingDown_ );
			}

			// A zero-byte receive during shutdown ends the loop above and arrives here.
			if( shuttingDown_ )
			{
				throw new Exception( "Shutting down." );
			}

			string message = Encoding.UTF8.GetString( buffer, startOfMessage, bytesRead - startOfMessage );

			int iStart = message.IndexOf( sXmlStartTag );
			int iEnd   = message.IndexOf( sXmlEndTag );

			// Without both tags, setting startOfMessage to bytesRead discards the rest of the
			// buffer, so the next call receives fresh data.
			if( iStart < 0 || iEnd < 0 ) 
			{
				startOfMessage = bytesRead;
				throw new Exception( "Received invalid message" );
			}
			iEnd += sXmlEndTag.Length;
			// iEnd is a character index, so the text up to it is encoded again to get its UTF-8
			// length; for example, if the first envelope takes 120 bytes, startOfMessage becomes
			// 120 and the next call decodes from there.
			startOfMessage += Encoding.UTF8.GetByteCount( message.Substring( 0, iEnd ) );

			return message.Substring( iStart, iEnd - iStart );
		}

		protected bool CheckEndOfBuffer() 
		{
			// Trailing whitespace is trimmed by shrinking bytesRead, which drops those bytes from
			// the buffered data.
			int e = bytesRead - 1;
			while(e > 0 && IsWhiteSpace(buffer[e] ) )
			{
				e--;
				bytesRead--;
			}
			if( e <= 0 ) 
			{
				return false;
			}
			// This walks back from the last non-whitespace byte and compares it with xmlEndTag
			// from its end; any mismatch means more data is needed.
			for( int n = xmlEndTag.Length - 1; (n > 0) && (e > 0);  e--, n-- )
			{
				if( xmlEndTag[n] != buffer[e] ) 
				{
					return false;
				}
			}
			return true;
		}

		protected bool IsWhiteSpace( byte b ) 
		{
			for( int i = 0; i < whiteSpace.Length; i++ ) 
			{
				if( b == whiteSpace[i] ) 
				{
					return true;
				}
			}
			return false;
		}
	}	
}
