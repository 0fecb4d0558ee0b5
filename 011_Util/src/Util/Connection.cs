/*
 * Wraps a TcpChannel and a MessageDispatcher built on it, forwarding event handler, error type and
 * send calls to the dispatcher. Connect records the address, opens the channel on port 4040 and
 * then starts the dispatcher; Disconnect reverses that order. Sends without an explicit timeout
 * use the TimeOut value.
 */
using System;

namespace Ixbeza.IEC61131.RMI.Util
{
	// The main class for remote control messaging.
	
	public class Connection
	{
		protected MessageDispatcher messageDispatcher_;
		protected TcpChannel        tcpChannel_;
		protected string            ipAddress_;
		protected int               timeout_;

		public Connection()
		{
			ipAddress_ = "";
			tcpChannel_ = new TcpChannel();
			messageDispatcher_ = new MessageDispatcher( tcpChannel_ );
			timeout_ = 5000;
		}

		~Connection()
		{
			// The finalizer disconnects, so the dispatcher is stopped and the channel closed even
			// if the caller never called Disconnect.
			Disconnect();
		}

		public void AddEventHandler( Type type, EventOccurred evtHandler )
		{
			messageDispatcher_.AddEventHandler( type, evtHandler );
		}

		public void RemoveEventHandler( Type type, EventOccurred evtHandler ) 
		{
			messageDispatcher_.RemoveEventHandler( type, evtHandler );
		}

		public object Send( string objName, object methodObject, Type replyType )
		{		
			return Send( objName, methodObject, replyType, timeout_ );
		}

		public object Send( string objName, 
			object methodObject, 
			Type replyType, int timeout )
		{		
			return messageDispatcher_.Send( objName, methodObject, replyType, timeout );
		}

		public void Connect( string ipAddr )
		{
			ipAddress_ = ipAddr;
			// ipAddress_ is set before connecting, so it keeps the address if the channel connect
			// throws.
			tcpChannel_.Connect( ipAddr, 4040 );
			messageDispatcher_.Start();
		}

		public void Disconnect()
		{
			ipAddress_ = "";

			messageDispatcher_.Stop();
			tcpChannel_.Disconnect();
		}

		public void AddErrorType( Type t )
		{
			messageDispatcher_.AddErrorType( t );
		}

		public void RemoveErrorType( Type t )
		{
			messageDispatcher_.RemoveErrorType( t );
		}

		public bool Connected
		{
			get
			{
				// This reflects the channel's state, so it can be false while IpAddress still
				// holds an address.
				return tcpChannel_.IsConnected();
			}
		}

		public String IpAddress
		{
			get
			{
				return ipAddress_;
			}
		}

		public int TimeOut
		{
			set
			{
				timeout_ = value;
			}
			get
			{
				return timeout_;
			}
		}

		// Used to deliver events from the messagePump to remote event handlers.

		public delegate void EventOccurred( object sender, RemoteEvent evt );

		public class RemoteEvent : System.EventArgs
		{
			public readonly object evt;
			public RemoteEvent( object e ) { evt = e; }
		}
	}
}
