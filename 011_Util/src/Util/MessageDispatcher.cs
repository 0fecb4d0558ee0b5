using System;
using System.Collections.Generic;
using System.Threading;
using System.Xml;
using System.Xml.Serialization;
using System.Net.Sockets;

namespace Ixbeza.IEC61131.RMI.Util
{
	/// <summary>
	/// A single pump thread reads messages. Replies are matched to a waiting Send by transaction
	/// ID, and all other messages are queued for the dispatch thread, which deserializes them by
	/// element name and calls the registered handlers.
	/// </summary>
	public class MessageDispatcher
	{
		protected TcpChannel      tcpChannel_;          // Communications channel.
		protected Thread          messagePumpThread_;   // Thread executes MessagePump() method.
		protected Thread          dispatchThread_;      // Thread to dispatch messages in queue.
		protected Semaphore       queueSem_ = new Semaphore(0, 100);  // This sem. is posted when a message is enqueued.
		protected bool            b_run_pump_ = true;   // Loop control for MessagePump().
		protected bool            b_run_dispatch_ = true;  // Loop control for Dispatch().
		protected Dictionary<string, Type> errorTypeDictionary_ =   // This maps error type names to Type objects.
			new Dictionary<string, Type>();  
		protected Dictionary<string, Type>  eventTypeDictionary_ =  // This maps type names to Type objects.
			new Dictionary<string, Type>(); 
		protected Queue<YSoapEnvelope> messageQueue_ = new Queue<YSoapEnvelope>();  // Incomming message queue.
		// Pending replys are keyed by transaction/message ID (tid) 
		protected Dictionary<uint, ReplyProxy> pendingReplies_ = new Dictionary<uint, ReplyProxy>(); 
		protected Dictionary<Type, Connection.EventOccurred> eventHandlerMap_ =  // Map event types to event handlers.
			new Dictionary<Type, Connection.EventOccurred>();
		protected object          startStopLock_ = new object(); // For critical section in Start() and Stop().
		protected uint            tid_ = 1;  // transaction id.

		public MessageDispatcher( TcpChannel tcpChannel )
		{
			this.tcpChannel_ = tcpChannel;
		}

		public void AddEventHandler( Type type, Connection.EventOccurred evtHandler )
		{
			lock( eventHandlerMap_ )
			{
				if( eventHandlerMap_.ContainsKey( type ) ) 
				{
					Connection.EventOccurred handler;
					eventHandlerMap_.TryGetValue( type, out handler );
					if( handler != null )
					{
						handler += evtHandler;
						// Delegate combination yields a new instance, so the map entry must be
						// overwritten for the change to take effect.
						eventHandlerMap_[type] = handler;
					}
				}
				else
				{
					eventHandlerMap_.Add( type, evtHandler );
					lock( eventTypeDictionary_ )
					{
						// Events are keyed by the short type name, without namespace, which must
						// equal the root element name of the incoming event; a second type with
						// the same Name makes Add throw.
						eventTypeDictionary_.Add( type.Name, type );
					}
				}
			}
		}

		public void RemoveEventHandler( Type type, Connection.EventOccurred evtHandler )
		{
			lock( eventHandlerMap_ )
			{
				if( eventHandlerMap_.ContainsKey( type ) )
				{
					Connection.EventOccurred handler;
					eventHandlerMap_.TryGetValue( type, out handler );
					if( handler != null )
					{
						// Removing the last delegate leaves null, which drops both the handler
						// entry and the name mapping, so later events of that name are rejected as
						// unknown.
						handler -= evtHandler;
					}
					if( handler == null )
					{
						eventHandlerMap_.Remove( type );
						lock( eventTypeDictionary_ )
						{
							eventTypeDictionary_.Remove( type.Name );
						}
					}
					else
					{
						eventHandlerMap_[type] = handler;
					}
				}
			}
		}

		// Start the dispatcher threads.

		public void Start()
		{
			lock( startStopLock_ ) 
			{
				if( messagePumpThread_ == null ) 
				{
					// The flags are reset so that Start after Stop runs both loops again. The
					// consumer is started before the producer.
					b_run_dispatch_ = true;
					dispatchThread_ = new Thread( new ThreadStart( Dispatch ) );
					dispatchThread_.Priority = ThreadPriority.Normal;
					dispatchThread_.Start();

					b_run_pump_ = true;
					messagePumpThread_ = new Thread( new ThreadStart( MessagePump ) );
					messagePumpThread_.Priority = ThreadPriority.Highest;
					messagePumpThread_.Start();
				}
			}
		}

		// Stop the dispatcher threads.

		public void Stop()
		{
			lock( startStopLock_ ) 
			{
				if ( messagePumpThread_ != null ) 
				{
					b_run_pump_ = false;
					try
					{
						// The pump is stopped first so that nothing new is queued. The
						// shutting-down flag plus the receive shutdown wake the blocked Receive,
						// and the 10 ms timeout limits any further waits.
						tcpChannel_.setShuttingDown();
						tcpChannel_.AdjustReceiveTimeout( 10 );
						if( !messagePumpThread_.Join( 5000 ) )
						{
							Console.WriteLine( "Message pump thread failed to stop cleanly; forcing it to stop." );
							messagePumpThread_.Abort();
						}
						Console.WriteLine( "Message pump thread: " + messagePumpThread_.ThreadState.ToString() );
					}
					catch( Exception e )
					{
						if( messagePumpThread_.IsAlive )
						{
							Console.WriteLine( e.Message + "\nForcing message pump thread to stop." );
							messagePumpThread_.Abort();
						}
					}
					// Dispatch checks its flag after each wait of at most 1000 ms, so the 5000 ms
					// join normally covers it.
					b_run_dispatch_ = false;
					try
					{
						if ( !dispatchThread_.Join( 5000 ) )
						{
							Console.WriteLine( "Dispatch thread failed to stop cleanly; forcing it to stop." );
							dispatchThread_.Abort();
						}
						Console.WriteLine( "Dispatch thread: " + dispatchThread_.ThreadState.ToString() );
					}
					catch( Exception e )
					{
						if( dispatchThread_.IsAlive )
						{
							Console.WriteLine( e.Message + "\nForcing dispatch thread to stop." );
							dispatchThread_.Abort();
						}
					}
					messagePumpThread_ = null;
					dispatchThread_ = null;
				}
			}
		}

		// Send a message and return the resulting reply.
		
		public object Send( string serviceName, object message, Type expectedReply, int replyTimeout )
		{
			// Synchronized update of transaction ID.
			uint id;
			lock( this ) 
			{
				// Transaction ID 0 is never issued; when the counter wraps, 1 is used instead.
				id = tid_++;
				if( id == 0 ) 
				{
					// Reset back to 1 after exceding the capacity of unsigned int.
					tid_ = 1; id = 1;
				}
			}

			YSoapEnvelope envelope = new YSoapEnvelope( id );
			string request = envelope.SetBodyObject( serviceName, message );

			if( Debug.printSndMessage ) 
				Console.WriteLine( "Send: " + request );

			// A null expected type means fire and forget: nothing is registered and null is
			// returned.
			if( expectedReply == null ) 
			{
				tcpChannel_.WriteMessage( request );
				return null;
			} 
			else 
			{
				// Enter pending reply keyed by transaction ID.
				ReplyProxy p = new ReplyProxy( expectedReply );
				lock( pendingReplies_ ) 
				{
					// The entry is registered before the request is written, so a reply that
					// arrives at once still finds its proxy.
					pendingReplies_.Add( id, p );
				}
				// Write message and wait for reply.
				tcpChannel_.WriteMessage( request );
				// A null result means no reply arrived within replyTimeout milliseconds.
				Object reply = p.WaitForReply( replyTimeout );
				// Deregister pending reply.
				lock( pendingReplies_ ) 
				{
					// Removal happens whatever the outcome, so a reply arriving after the timeout
					// is no longer matched here and is queued as an event instead.
					pendingReplies_.Remove( id );
				}
				// Check whether we timed out.
				if( reply == null )
				{
					throw new Exception( "No reply received for message: " + request );
				}
				return reply;
			}
		}

		// Type management functions.
	
		public void AddErrorType( Type t )
		{
			lock( errorTypeDictionary_ ) 
			{
				errorTypeDictionary_.Add( t.Name, t );
			}
		}

		public void RemoveErrorType( Type t )
		{
			lock( errorTypeDictionary_ ) 
			{
				errorTypeDictionary_.Remove( t.Name );
			}
		}

		protected void MessagePump()
		{
			// Counts consecutive transient socket errors; any successful read resets it.
			uint socketErrorCount = 0;
			try
			{
				while( b_run_pump_ )
				{
					try
					{
						String msg = tcpChannel_.ReadMessage();
						socketErrorCount = 0;
						if( Debug.printRcvMessage )
							Console.WriteLine( "Message Pump: " + msg );
						YSoapEnvelope envelope = new YSoapEnvelope( msg );
						// Is there a pending reply?
						if( HandleReply( envelope ) == false )
						{	
							// Nope then queue this for an event.
							PostMessage( envelope );
						}
					}

					catch( SocketException s )
					{
						// Fatal codes disconnect and stop both loops. Transient codes retry, but
						// only while consecutive failures stay low: the 27th in a row (counter 26
						// > 25) disconnects. Timeouts retry indefinitely. Any other code is logged
						// and the loop continues.
						switch( s.ErrorCode ) 
						{
							case (int)SocketError.SocketError :             // -1:    Cross-platform failure code
							case (int)SocketError.Fault :                   // 10014:
							case (int)SocketError.NetworkDown :             // 10050:
							case (int)SocketError.NetworkReset :            // 10052: Disconnect abnormally.
							case (int)SocketError.ConnectionAborted :       // 10053:
							case (int)SocketError.ConnectionReset :         // 10054: Disconnect abnormally.
							case (int)SocketError.NotConnected :            // 10057: When another node disconnect abnormally.
							case (int)SocketError.Shutdown :                // 10058:
							case (int)SocketError.HostDown :                // 10064:
							case (int)SocketError.Disconnecting :           // 10101:
							case (int)SocketError.NoRecovery :              // 11003:
								Console.WriteLine( "Caught socket exception " + s.ErrorCode );
								Console.WriteLine( "Shutting down the connection..." );
								tcpChannel_.Disconnect();
								// The thread fields stay set, so Start does nothing until Stop has
								// been called.
								b_run_pump_ = false;
								b_run_dispatch_ = false;
								break;

							case (int)SocketError.OperationAborted :        // 995:
							case (int)SocketError.IOPending :               // 997:
							case (int)SocketError.Interrupted :             // 10004: When Disconnecting.
							case (int)SocketError.InProgress :              // 10036:
							case (int)SocketError.AlreadyInProgress :       // 10037:
							case (int)SocketError.NoData :                  // 11004:
								Console.WriteLine( "Caught socket exception " + s.ErrorCode );
								if( socketErrorCount++ > 25 )
								{
									Console.WriteLine( "Shutting down the connection..." );
									tcpChannel_.Disconnect();
									b_run_pump_ = false;
									b_run_dispatch_ = false;
									break;
								}
								Console.WriteLine( "Try reading again..." );
								break;
							
							case (int)SocketError.WouldBlock :              // 10035:
							case (int)SocketError.TimedOut :                // 10060:
							case (int)SocketError.TryAgain :                // 11002:
								Console.WriteLine( "Try reading again..." );
								break;
						
							case (int)SocketError.Success :                 // 0:
							case (int)SocketError.AccessDenied :            // 10013:
							case (int)SocketError.InvalidArgument :         // 10022:
							case (int)SocketError.TooManyOpenSockets :      // 10024:
							case (int)SocketError.NotSocket :               // 10038:
							case (int)SocketError.DestinationAddressRequired : // 10039:
							case (int)SocketError.MessageSize :             // 10040:
							case (int)SocketError.ProtocolType :            // 10041:
							case (int)SocketError.ProtocolOption :          // 10042:
							case (int)SocketError.ProtocolNotSupported :    // 10043:
							case (int)SocketError.SocketNotSupported :      // 10044:
							case (int)SocketError.OperationNotSupported :   // 10045:
							case (int)SocketError.ProtocolFamilyNotSupported : // 10046:
							case (int)SocketError.AddressFamilyNotSupported : // 10047:
							case (int)SocketError.AddressAlreadyInUse :     // 10048:
							case (int)SocketError.AddressNotAvailable :     // 10049:
							case (int)SocketError.NetworkUnreachable :      // 10051:
							case (int)SocketError.NoBufferSpaceAvailable :  // 10055:
							case (int)SocketError.IsConnected :             // 10056:
							case (int)SocketError.ConnectionRefused :       // 10061:
							case (int)SocketError.HostUnreachable :         // 10065:
							case (int)SocketError.ProcessLimit :            // 10067:
							case (int)SocketError.SystemNotReady :          // 10091:
							case (int)SocketError.VersionNotSupported :     // 10092:
							case (int)SocketError.NotInitialized :          // 10093:
							case (int)SocketError.TypeNotFound :            // 10109:
							case (int)SocketError.HostNotFound :            // 11001:
								Console.WriteLine( "Unexpected error code " + s.ErrorCode + " try reading again..." );
								break;
						}
					}
					catch( TimeoutException )
					{
						Console.WriteLine( "Caught timeout exception" );
					}
					catch( XmlException )
					{
						Console.WriteLine( "Caught serialization exception" );
					}
					catch( Exception e ) when ( b_run_pump_ && tcpChannel_.IsConnected() )
					{
						// One bad message must not end the pump.
						Console.WriteLine( "Dropped a message: " + e.Message );
					}
				}
			}
			catch( Exception e )
			{
				// This is reached by exceptions the inner filter lets through, such as the
				// "Shutting down" or "Socket not connected" errors thrown once stopped or
				// disconnected; it ends the pump.
				Console.WriteLine( "Caught general exception: " );
				Console.WriteLine( "  " + e.Message );
				Console.WriteLine( "Message pump ending." );
			}
			Console.WriteLine( "Message pump done." );
		}

		// Post an (event) message into the outgoing message queue and signal the other thread.

		protected void PostMessage( YSoapEnvelope msg )
		{
			lock( messageQueue_ )
			{
				messageQueue_.Enqueue( msg );
			}
			// The semaphore count tracks the number of queued messages; it is released outside the
			// lock.
			queueSem_.Release();
		}

		// Read the next event message from the incomming message queue
		// and return it.  If no message is available then wait until one
		// is posted.

		protected YSoapEnvelope WaitForMessage( int milliseconds )
		{
			YSoapEnvelope result;
			try
			{
				queueSem_.WaitOne( milliseconds, true );
				lock( messageQueue_ )
				{
					// A timed-out wait finds the queue empty and returns null.
					if( messageQueue_.Count > 0 ) 
					{
						result = messageQueue_.Dequeue();
					} 
					else 
					{
						result = null;
					}
				}
			}
			catch( TimeoutException )
			{
				result = null;
			}
			return result;
		}

		// Process a message by handing the event to the appropriate event handler.

		protected void ProcessMessage( YSoapEnvelope envelope ) 
		{
			HandleEvent( envelope );
		}

		// Message dispatch thread which runs the Dispatch() method.

		protected void Dispatch() {
			while( b_run_dispatch_ ) 
			{
				try
				{
					// The one-second wait bounds how long the loop takes to notice that
					// b_run_dispatch_ was cleared.
					YSoapEnvelope env = WaitForMessage( 1000 );
					if( env != null )
					{
						ProcessMessage( env );
					}
				}
				catch( Exception e )
				{
					Console.WriteLine( "Dispatch thread caught general exception: " );
					Console.WriteLine( "  " + e.Message );
				}
			}
		}

		// Find the ReplyProxy for a reply and give it the reply object if we have one.  Returns true if there is a pending reply.

		protected bool HandleReply( YSoapEnvelope envelope )
		{
			// This runs on the pump thread, so the reply is deserialized there before the waiting
			// Send is released.
			uint tid = envelope.transID;
			ReplyProxy p;
			lock( pendingReplies_ )
			{
				// Find a matching pending reply.
				pendingReplies_.TryGetValue( tid, out p );
			}
			if( p != null ) 
			{
				// This is a replay so deserialize it.
				XmlNode replyNode = envelope.Body.FirstChild;
				XmlNodeReader replyReader = new XmlNodeReader( replyNode );
				Type replyType = null;
				// First check for an error type
				lock( errorTypeDictionary_ ) 
				{
					// An element name registered as an error type takes precedence over the
					// expected reply type, so Send may return an error object and callers must
					// check the type they get.
					errorTypeDictionary_.TryGetValue( replyNode.Name, out replyType );
				}
				if( replyType == null )
					replyType = p.ExpectedReply;
				XmlSerializer reply = new XmlSerializer( replyType );
				object o = reply.Deserialize( replyReader );
				p.ReceivedReply( o );
				return true;
			}
			return false;
		}

		// Find the event handler for the event and deliver the event to it.

		protected bool HandleEvent( YSoapEnvelope envelope )
		{
			XmlNode eventNode = envelope.Body.FirstChild;
			XmlNodeReader eventReader = new XmlNodeReader( eventNode );
			object theEvent;
			lock( eventTypeDictionary_ )
			{
				// Find the object to deserialize the event as.
				Type eventType = null;
				eventTypeDictionary_.TryGetValue( eventNode.Name, out eventType );
				if( eventType == null )
					throw new Exception( "Unknown message: " + envelope.Body.FirstChild.Name );
				XmlSerializer serializer = new XmlSerializer( eventType );
				// Deserialize the event.
				theEvent = serializer.Deserialize( eventReader );
			}
			//Find the event handler and deliver the event to them.
			Connection.EventOccurred handler = null;
			lock( eventHandlerMap_ ) 
			{
				// The runtime type of the deserialized object equals the registered event type.
				eventHandlerMap_.TryGetValue( theEvent.GetType(), out handler );
			}
			if( handler != null )
			{
				// Handlers run on the dispatch thread; their exceptions are caught and logged by
				// Dispatch.
				handler( this, new Connection.RemoteEvent( theEvent ) );
				return true;
			}
			return false;
		}

		// Class used to correlate replies.

		protected class ReplyProxy
		{
			private Type expectedReply_;  // The call blocked on the reply is expecting this type.
			private object reply_;        // This is the deserialized reply.
			/// <summary>
			/// The maximum count is 1, so each proxy receives at most one reply.
			/// </summary>
			Semaphore replySem_ = new Semaphore(0, 1);  // Used to block waiting on reply.
	
			public ReplyProxy( Type expectedReply ) 
			{
				this.expectedReply_ = expectedReply;
			}

			// Block (with Timeout) until the reply arrives and return the reply or null.

			public object WaitForReply( int milliseconds )
			{
				// The result of WaitOne is not used; on timeout reply_ is still null.
				replySem_.WaitOne( milliseconds, false );
				return reply_;
			}

			// Post the reply into this ReplyProxy and unblock the messagePump.
	
			public void ReceivedReply( object reply )
			{
				// The reply is stored before the release so the woken waiter sees it.
				this.reply_ = reply;
				replySem_.Release();
			}

			// Return the reply type expected by the cal waiting for a reply.

			public Type ExpectedReply
			{
				get { return expectedReply_; }
			}
		}
	}
}
