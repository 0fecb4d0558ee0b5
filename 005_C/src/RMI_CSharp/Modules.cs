/*
 * Client-side proxies that turn typed method calls into request objects for a shared Connection
 * and turn its replies back into return values. Each module class keeps the Connection it was
 * given. Each of its methods builds one nested CommTypes request object and calls Send with a
 * module name, that object and the reply type it expects. A MessageError result becomes a thrown
 * System.Exception carrying its text. Any other result is cast to the expected reply type and one
 * field is returned, or nothing for calls that expect an AckReply. Controller creates one
 * Connection, registers MessageError on it as an error reply type, and hands that same Connection
 * to every module object, so Connect, Disconnect and the timeout on the Controller act on all
 * modules at once.
 */
using System;

namespace Ixbeza.IEC61131.RMI.Modules
{
	using System.Xml.Serialization;
	using Ixbeza.IEC61131.RMI.Util;

	/// <summary>
	/// Proxy for host name, IP address, subnet mask, gateway and DHCP queries; every method passes
	/// the same module name, "IPSettings", to Send together with its own request object.
	/// </summary>
	public class IPSettings : IIPSettings
    {
		/// <summary>
		/// Holds the Connection passed in by the creator; in Controller this is the one instance
		/// shared by every module object, and this class only ever calls Send on it.
		/// </summary>
		protected Connection connection_;

		/// <summary>
		/// Stores the given Connection without checking it, so a null here only shows up later as a
		/// NullReferenceException on the first method call.
		/// </summary>
		public IPSettings (Connection c)
		{
			connection_ = c;
		}

		/// <summary>
		/// Sends a setHostname request for the given target and expects an AckReply; that reply has
		/// no fields, so success means only that no MessageError came back, and the reply object is
		/// dropped.
		/// </summary>
		public void SetHostname (string hostname, short target)
		{
			CommTypes.SetHostname _comTypeObj = new CommTypes.SetHostname ();
			_comTypeObj.hostname = hostname;
			_comTypeObj.target = target;
			// The result is typed as Object because Send may hand back either the requested reply
			// type or a registered error type, which is why the type test below must come before
			// any use of it.
			Object _retObj = connection_.Send ("IPSettings", _comTypeObj, typeof(Ixbeza.IEC61131.RMI.Modules.AckReply));
			if (_retObj is Ixbeza.IEC61131.RMI.Modules.MessageError) {
				// Every remote error surfaces as a plain System.Exception whose Message is the
				// returned text, so callers cannot catch it by a narrower type; if returned is
				// null, .NET substitutes its default exception message.
				throw new System.Exception (((Ixbeza.IEC61131.RMI.Modules.MessageError)_retObj).returned);
			} else {
				// No return value
			}
		}

		/// <summary>
		/// Sends getHostname for the given target and returns the hostname field of the
		/// GetHostnameReply.
		/// </summary>
		public string GetHostname (short target)
		{
			CommTypes.GetHostname _comTypeObj = new CommTypes.GetHostname ();
			_comTypeObj.target = target;
			Object _retObj = connection_.Send ("IPSettings", _comTypeObj, typeof(IPSettings.CommTypes.GetHostnameReply));
			if (_retObj is Ixbeza.IEC61131.RMI.Modules.MessageError) {
				throw new System.Exception (((Ixbeza.IEC61131.RMI.Modules.MessageError)_retObj).returned);
			} else {
				// A direct cast: if Send produced a type other than MessageError or
				// GetHostnameReply this throws InvalidCastException, and if it produced null the
				// cast succeeds but the field read below throws NullReferenceException.
				IPSettings.CommTypes.GetHostnameReply _replyObj = (IPSettings.CommTypes.GetHostnameReply)_retObj;
				string _retValue;
				_retValue = _replyObj.hostname;
				return _retValue;
			}
		}

		/// <summary>
		/// Same acknowledge-only pattern as SetHostname, carrying ipAddr as a string that is sent
		/// without any format check on this side.
		/// </summary>
		public void SetIPAddress (string ipAddr, short target)
		{
			CommTypes.SetIPAddress _comTypeObj = new CommTypes.SetIPAddress ();
			_comTypeObj.ipAddr = ipAddr;
			_comTypeObj.target = target;
			Object _retObj = connection_.Send ("IPSettings", _comTypeObj, typeof(Ixbeza.IEC61131.RMI.Modules.AckReply));
			if (_retObj is Ixbeza.IEC61131.RMI.Modules.MessageError) {
				throw new System.Exception (((Ixbeza.IEC61131.RMI.Modules.MessageError)_retObj).returned);
			} else {
				// No return value
			}
		}

		/// <summary>
		/// Requests the address for the given target and returns the ipAddr string from the reply
		/// unchanged.
		/// </summary>
		public string GetIPAddress (short target)
		{
			CommTypes.GetIPAddress _comTypeObj = new CommTypes.GetIPAddress ();
			_comTypeObj.target = target;
			Object _retObj = connection_.Send ("IPSettings", _comTypeObj, typeof(IPSettings.CommTypes.GetIPAddressReply));
			if (_retObj is Ixbeza.IEC61131.RMI.Modules.MessageError) {
				throw new System.Exception (((Ixbeza.IEC61131.RMI.Modules.MessageError)_retObj).returned);
			} else {
				IPSettings.CommTypes.GetIPAddressReply _replyObj = (IPSettings.CommTypes.GetIPAddressReply)_retObj;
				string _retValue;
				_retValue = _replyObj.ipAddr;
				return _retValue;
			}
		}

		/// <summary>
		/// Sends the subnet mask as a string for the given target; a MessageError reply is turned
		/// into an exception, an AckReply means success.
		/// </summary>
		public void SetSubnetMask (string subnetMask, short target)
		{
			CommTypes.SetSubnetMask _comTypeObj = new CommTypes.SetSubnetMask ();
			_comTypeObj.subnetMask = subnetMask;
			_comTypeObj.target = target;
			Object _retObj = connection_.Send ("IPSettings", _comTypeObj, typeof(Ixbeza.IEC61131.RMI.Modules.AckReply));
			if (_retObj is Ixbeza.IEC61131.RMI.Modules.MessageError) {
				throw new System.Exception (((Ixbeza.IEC61131.RMI.Modules.MessageError)_retObj).returned);
			} else {
				// No return value
			}
		}

		/// <summary>
		/// Returns the subnetMask string from the GetSubnetMaskReply for the given target.
		/// </summary>
		public string GetSubnetMask (short target)
		{
			CommTypes.GetSubnetMask _comTypeObj = new CommTypes.GetSubnetMask ();
			_comTypeObj.target = target;
			Object _retObj = connection_.Send ("IPSettings", _comTypeObj, typeof(IPSettings.CommTypes.GetSubnetMaskReply));
			if (_retObj is Ixbeza.IEC61131.RMI.Modules.MessageError) {
				throw new System.Exception (((Ixbeza.IEC61131.RMI.Modules.MessageError)_retObj).returned);
			} else {
				IPSettings.CommTypes.GetSubnetMaskReply _replyObj = (IPSettings.CommTypes.GetSubnetMaskReply)_retObj;
				string _retValue;
				_retValue = _replyObj.subnetMask;
				return _retValue;
			}
		}

		/// <summary>
		/// Unlike the other IPSettings calls this one takes no target, so the isDHCPClient request
		/// has no child elements; the result is the enable flag of the reply, which under
		/// XmlSerializer stays false if the reply omits that element.
		/// </summary>
		public bool IsDHCPClient ()
		{
			CommTypes.IsDHCPClient _comTypeObj = new CommTypes.IsDHCPClient ();
			Object _retObj = connection_.Send ("IPSettings", _comTypeObj, typeof(IPSettings.CommTypes.IsDHCPClientReply));
			if (_retObj is Ixbeza.IEC61131.RMI.Modules.MessageError) {
				throw new System.Exception (((Ixbeza.IEC61131.RMI.Modules.MessageError)_retObj).returned);
			} else {
				IPSettings.CommTypes.IsDHCPClientReply _replyObj = (IPSettings.CommTypes.IsDHCPClientReply)_retObj;
				bool _retValue;
				_retValue = _replyObj.enable;
				return _retValue;
			}
		}

		/// <summary>
		/// Sends the gateway string for the given target and succeeds only when no MessageError
		/// comes back.
		/// </summary>
		public void SetGateway (string gateway, short target)
		{
			CommTypes.SetGateway _comTypeObj = new CommTypes.SetGateway ();
			_comTypeObj.gateway = gateway;
			_comTypeObj.target = target;
			Object _retObj = connection_.Send ("IPSettings", _comTypeObj, typeof(Ixbeza.IEC61131.RMI.Modules.AckReply));
			if (_retObj is Ixbeza.IEC61131.RMI.Modules.MessageError) {
				throw new System.Exception (((Ixbeza.IEC61131.RMI.Modules.MessageError)_retObj).returned);
			} else {
				// No return value
			}
		}

		/// <summary>
		/// Returns the gateway string from the GetGatewayReply for the given target.
		/// </summary>
		public string GetGateway (short target)
		{
			CommTypes.GetGateway _comTypeObj = new CommTypes.GetGateway ();
			_comTypeObj.target = target;
			Object _retObj = connection_.Send ("IPSettings", _comTypeObj, typeof(IPSettings.CommTypes.GetGatewayReply));
			if (_retObj is Ixbeza.IEC61131.RMI.Modules.MessageError) {
				throw new System.Exception (((Ixbeza.IEC61131.RMI.Modules.MessageError)_retObj).returned);
			} else {
				IPSettings.CommTypes.GetGatewayReply _replyObj = (IPSettings.CommTypes.GetGatewayReply)_retObj;
				string _retValue;
				_retValue = _replyObj.gateway;
				return _retValue;
			}
		}


		/// <summary>
		/// One request class per remote operation and one reply class for each operation that
		/// returns data; the XmlRoot name of each class is the element name of that message, so
		/// renaming a root changes what is sent or what Send can match.
		/// </summary>
		public class CommTypes
		{
			/// <summary>
			/// Wrapper to send the XML for a setHostname
			/// </summary>
			[XmlRoot ("setHostname")]
			public class SetHostname
			{
				/// <summary>
				/// Sent as a hostname element; a null string is left out of the XML by
				/// XmlSerializer rather than sent empty.
				/// </summary>
				[XmlElement ("hostname")]
				public System.String hostname;
				/// <summary>
				/// Int16, so targets range from -32768 to 32767; the same Int16 target field
				/// appears in every IPSettings request that takes one.
				/// </summary>
				[XmlElement ("target")]
				public System.Int16 target;
			}

			/// <summary>
			/// Wrapper to send the XML for a getHostname
			/// </summary>
			[XmlRoot ("getHostname")]
			public class GetHostname
			{
				[XmlElement ("target")]
				public System.Int16 target;
			}

			/// <summary>
			/// Wrapper to receive the XML from a getHostnameReply
			/// </summary>
			[XmlRoot ("getHostnameReply")]
			public class GetHostnameReply
			{
				/// <summary>
				/// The element name must match the reply exactly for the value to be filled in; an
				/// unmatched name leaves the field null.
				/// </summary>
				[XmlElement ("hostname")]
				public System.String hostname;
			}

			/// <summary>
			/// Wrapper to send the XML for a setIPAddress
			/// </summary>
			[XmlRoot ("setIPAddress")]
			public class SetIPAddress
			{
				/// <summary>
				/// Carries the address text exactly as the caller passed it to SetIPAddress.
				/// </summary>
				[XmlElement ("ipAddr")]
				public System.String ipAddr;
				[XmlElement ("target")]
				public System.Int16 target;
			}

			/// <summary>
			/// Wrapper to send the XML for a getIPAddress
			/// </summary>
			[XmlRoot ("getIPAddress")]
			public class GetIPAddress
			{
				[XmlElement ("target")]
				public System.Int16 target;
			}

			/// <summary>
			/// Wrapper to receive the XML from a getIPAddressReply
			/// </summary>
			[XmlRoot ("getIPAddressReply")]
			public class GetIPAddressReply
			{
				/// <summary>
				/// Read back by GetIPAddress as its return value.
				/// </summary>
				[XmlElement ("ipAddr")]
				public System.String ipAddr;
			}

			/// <summary>
			/// Wrapper to send the XML for a setSubnetMask
			/// </summary>
			[XmlRoot ("setSubnetMask")]
			public class SetSubnetMask
			{
				/// <summary>
				/// Carries the mask text exactly as passed to SetSubnetMask.
				/// </summary>
				[XmlElement ("subnetMask")]
				public System.String subnetMask;
				[XmlElement ("target")]
				public System.Int16 target;
			}

			/// <summary>
			/// Wrapper to send the XML for a getSubnetMask
			/// </summary>
			[XmlRoot ("getSubnetMask")]
			public class GetSubnetMask
			{
				[XmlElement ("target")]
				public System.Int16 target;
			}

			/// <summary>
			/// Wrapper to receive the XML from a getSubnetMaskReply
			/// </summary>
			[XmlRoot ("getSubnetMaskReply")]
			public class GetSubnetMaskReply
			{
				/// <summary>
				/// Read back by GetSubnetMask as its return value.
				/// </summary>
				[XmlElement ("subnetMask")]
				public System.String subnetMask;
			}

			/// <summary>
			/// Wrapper to send the XML for a isDHCPClient
			/// </summary>
			[XmlRoot ("isDHCPClient")]
			public class IsDHCPClient
			{
			}

			/// <summary>
			/// Wrapper to receive the XML from a isDHCPClientReply
			/// </summary>
			[XmlRoot ("isDHCPClientReply")]
			public class IsDHCPClientReply
			{
				/// <summary>
				/// Boolean returned by IsDHCPClient; XmlSerializer reads it as the XML Schema
				/// boolean lexical forms such as true, false, 1 or 0.
				/// </summary>
				[XmlElement ("enable")]
				public System.Boolean enable;
			}

			/// <summary>
			/// Wrapper to send the XML for a setGateway
			/// </summary>
			[XmlRoot ("setGateway")]
			public class SetGateway
			{
				/// <summary>
				/// Carries the gateway text exactly as passed to SetGateway.
				/// </summary>
				[XmlElement ("gateway")]
				public System.String gateway;
				[XmlElement ("target")]
				public System.Int16 target;
			}

			/// <summary>
			/// Wrapper to send the XML for a getGateway
			/// </summary>
			[XmlRoot ("getGateway")]
			public class GetGateway
			{
				[XmlElement ("target")]
				public System.Int16 target;
			}

			/// <summary>
			/// Wrapper to receive the XML from a getGatewayReply
			/// </summary>
			[XmlRoot ("getGatewayReply")]
			public class GetGatewayReply
			{
				/// <summary>
				/// Read back by GetGateway as its return value.
				/// </summary>
				[XmlElement ("gateway")]
				public System.String gateway;
			}
		};
    }

	/// <summary>
	/// Proxy for file and directory operations; every method passes the module name "ConfigManager"
	/// to Send and follows the same error check as IPSettings.
	/// </summary>
	public class ConfigManager : IConfigManager
	{
		/// <summary>
		/// Same shared Connection as the other modules; this class never replaces it.
		/// </summary>
		protected Connection connection_;

		/// <summary>
		/// Stores the Connection unchecked, as the other module constructors do.
		/// </summary>
		public ConfigManager (Connection c)
		{
			connection_ = c;
		}

		/// <summary>
		/// Sends a file name and directory as two separate strings; nothing here joins them into a
		/// path, so whatever separator rules apply are left to the receiving side.
		/// </summary>
		public void WriteFile (string fileName, string directory)
		{
			CommTypes.WriteFile _comTypeObj = new CommTypes.WriteFile ();
			_comTypeObj.fileName = fileName;
			_comTypeObj.directory = directory;
			Object _retObj = connection_.Send ("ConfigManager", _comTypeObj, typeof(Ixbeza.IEC61131.RMI.Modules.AckReply));
			if (_retObj is Ixbeza.IEC61131.RMI.Modules.MessageError) {
				throw new System.Exception (((Ixbeza.IEC61131.RMI.Modules.MessageError)_retObj).returned);
			} else {
				// No return value
			}
		}

		/// <summary>
		/// Same request shape as WriteFile under a deleteFile root; success is an AckReply, failure
		/// a thrown exception.
		/// </summary>
		public void DeleteFile (string fileName, string directory)
		{
			CommTypes.DeleteFile _comTypeObj = new CommTypes.DeleteFile ();
			_comTypeObj.fileName = fileName;
			_comTypeObj.directory = directory;
			Object _retObj = connection_.Send ("ConfigManager", _comTypeObj, typeof(Ixbeza.IEC61131.RMI.Modules.AckReply));
			if (_retObj is Ixbeza.IEC61131.RMI.Modules.MessageError) {
				throw new System.Exception (((Ixbeza.IEC61131.RMI.Modules.MessageError)_retObj).returned);
			} else {
				// No return value
			}
		}

		/// <summary>
		/// The request holds one fileName and two directories, so the file keeps the same name at
		/// source and destination; a rename cannot be expressed through this call.
		/// </summary>
		public void CopyFile (string fileName, string sourceDir, string destinationDir)
		{
			CommTypes.CopyFile _comTypeObj = new CommTypes.CopyFile ();
			_comTypeObj.fileName = fileName;
			_comTypeObj.sourceDir = sourceDir;
			_comTypeObj.destinationDir = destinationDir;
			Object _retObj = connection_.Send ("ConfigManager", _comTypeObj, typeof(Ixbeza.IEC61131.RMI.Modules.AckReply));
			if (_retObj is Ixbeza.IEC61131.RMI.Modules.MessageError) {
				throw new System.Exception (((Ixbeza.IEC61131.RMI.Modules.MessageError)_retObj).returned);
			} else {
				// No return value
			}
		}

		/// <summary>
		/// Sends only a directory string; returns normally on AckReply.
		/// </summary>
		public void CreateDir (string directory)
		{
			CommTypes.CreateDir _comTypeObj = new CommTypes.CreateDir ();
			_comTypeObj.directory = directory;
			Object _retObj = connection_.Send ("ConfigManager", _comTypeObj, typeof(Ixbeza.IEC61131.RMI.Modules.AckReply));
			if (_retObj is Ixbeza.IEC61131.RMI.Modules.MessageError) {
				throw new System.Exception (((Ixbeza.IEC61131.RMI.Modules.MessageError)_retObj).returned);
			} else {
				// No return value
			}
		}

		/// <summary>
		/// Same shape as CreateDir under a deleteDir root.
		/// </summary>
		public void DeleteDir (string directory)
		{
			CommTypes.DeleteDir _comTypeObj = new CommTypes.DeleteDir ();
			_comTypeObj.directory = directory;
			Object _retObj = connection_.Send ("ConfigManager", _comTypeObj, typeof(Ixbeza.IEC61131.RMI.Modules.AckReply));
			if (_retObj is Ixbeza.IEC61131.RMI.Modules.MessageError) {
				throw new System.Exception (((Ixbeza.IEC61131.RMI.Modules.MessageError)_retObj).returned);
			} else {
				// No return value
			}
		}

		/// <summary>
		/// Returns the isDirectory flag of the reply rather than throwing when the directory is
		/// absent; only a MessageError reply turns into an exception.
		/// </summary>
		public bool VerifyDir (string directory)
		{
			CommTypes.VerifyDir _comTypeObj = new CommTypes.VerifyDir ();
			_comTypeObj.directory = directory;
			Object _retObj = connection_.Send ("ConfigManager", _comTypeObj, typeof(ConfigManager.CommTypes.VerifyDirReply));
			if (_retObj is Ixbeza.IEC61131.RMI.Modules.MessageError) {
				throw new System.Exception (((Ixbeza.IEC61131.RMI.Modules.MessageError)_retObj).returned);
			} else {
				ConfigManager.CommTypes.VerifyDirReply _replyObj = (ConfigManager.CommTypes.VerifyDirReply)_retObj;
				bool _retValue;
				_retValue = _replyObj.isDirectory;
				return _retValue;
			}
		}

		/// <summary>
		/// Copies by directory pair only, with no file name; success is an AckReply.
		/// </summary>
		public void CopyDir (string sourceDir, string destinationDir)
		{
			CommTypes.CopyDir _comTypeObj = new CommTypes.CopyDir ();
			_comTypeObj.sourceDir = sourceDir;
			_comTypeObj.destinationDir = destinationDir;
			Object _retObj = connection_.Send ("ConfigManager", _comTypeObj, typeof(Ixbeza.IEC61131.RMI.Modules.AckReply));
			if (_retObj is Ixbeza.IEC61131.RMI.Modules.MessageError) {
				throw new System.Exception (((Ixbeza.IEC61131.RMI.Modules.MessageError)_retObj).returned);
			} else {
				// No return value
			}
		}

		/// <summary>
		/// Sends the directory to be made current; GetCurrentDir sends no arguments, so the value
		/// it returns is not supplied by the client in that call.
		/// </summary>
		public void SetCurrentDir (string directory)
		{
			CommTypes.SetCurrentDir _comTypeObj = new CommTypes.SetCurrentDir ();
			_comTypeObj.directory = directory;
			Object _retObj = connection_.Send ("ConfigManager", _comTypeObj, typeof(Ixbeza.IEC61131.RMI.Modules.AckReply));
			if (_retObj is Ixbeza.IEC61131.RMI.Modules.MessageError) {
				throw new System.Exception (((Ixbeza.IEC61131.RMI.Modules.MessageError)_retObj).returned);
			} else {
				// No return value
			}
		}

		/// <summary>
		/// The request class has no fields, so an empty getCurrentDir element is sent and the
		/// currentDir string of the reply is returned as is.
		/// </summary>
		public string GetCurrentDir ()
		{
			CommTypes.GetCurrentDir _comTypeObj = new CommTypes.GetCurrentDir ();
			Object _retObj = connection_.Send ("ConfigManager", _comTypeObj, typeof(ConfigManager.CommTypes.GetCurrentDirReply));
			if (_retObj is Ixbeza.IEC61131.RMI.Modules.MessageError) {
				throw new System.Exception (((Ixbeza.IEC61131.RMI.Modules.MessageError)_retObj).returned);
			} else {
				ConfigManager.CommTypes.GetCurrentDirReply _replyObj = (ConfigManager.CommTypes.GetCurrentDirReply)_retObj;
				string _retValue;
				_retValue = _replyObj.currentDir;
				return _retValue;
			}
		}

		/// <summary>
		/// Like GetCurrentDir, sends an empty request and returns the defaultDir field of the
		/// reply.
		/// </summary>
		public string GetDefaultDir ()
		{
			CommTypes.GetDefaultDir _comTypeObj = new CommTypes.GetDefaultDir ();
			Object _retObj = connection_.Send ("ConfigManager", _comTypeObj, typeof(ConfigManager.CommTypes.GetDefaultDirReply));
			if (_retObj is Ixbeza.IEC61131.RMI.Modules.MessageError) {
				throw new System.Exception (((Ixbeza.IEC61131.RMI.Modules.MessageError)_retObj).returned);
			} else {
				ConfigManager.CommTypes.GetDefaultDirReply _replyObj = (ConfigManager.CommTypes.GetDefaultDirReply)_retObj;
				string _retValue;
				_retValue = _replyObj.defaultDir;
				return _retValue;
			}
		}


		/// <summary>
		/// Request and reply shapes for ConfigManager; element names here must match the names the
		/// remote side uses.
		/// </summary>
		public class CommTypes
		{
			/// <summary>
			/// Wrapper to send the XML for a writeFile
			/// </summary>
			[XmlRoot ("writeFile")]
			public class WriteFile
			{
				/// <summary>
				/// The file name alone, kept apart from the directory field below.
				/// </summary>
				[XmlElement ("fileName")]
				public System.String fileName;
				/// <summary>
				/// Directory that holds fileName.
				/// </summary>
				[XmlElement ("directory")]
				public System.String directory;
			}

			/// <summary>
			/// Wrapper to send the XML for a deleteFile
			/// </summary>
			[XmlRoot ("deleteFile")]
			public class DeleteFile
			{
				/// <summary>
				/// File to delete, paired with the directory field below.
				/// </summary>
				[XmlElement ("fileName")]
				public System.String fileName;
				/// <summary>
				/// Directory that holds the file to delete.
				/// </summary>
				[XmlElement ("directory")]
				public System.String directory;
			}

			/// <summary>
			/// Wrapper to send the XML for a copyFile
			/// </summary>
			[XmlRoot ("copyFile")]
			public class CopyFile
			{
				/// <summary>
				/// Single name used at both source and destination.
				/// </summary>
				[XmlElement ("fileName")]
				public System.String fileName;
				/// <summary>
				/// Directory the file is copied from.
				/// </summary>
				[XmlElement ("sourceDir")]
				public System.String sourceDir;
				/// <summary>
				/// Directory the file is copied into.
				/// </summary>
				[XmlElement ("destinationDir")]
				public System.String destinationDir;
			}

			/// <summary>
			/// Wrapper to send the XML for a createDir
			/// </summary>
			[XmlRoot ("createDir")]
			public class CreateDir
			{
				/// <summary>
				/// Directory to create, sent exactly as given.
				/// </summary>
				[XmlElement ("directory")]
				public System.String directory;
			}

			/// <summary>
			/// Wrapper to send the XML for a deleteDir
			/// </summary>
			[XmlRoot ("deleteDir")]
			public class DeleteDir
			{
				/// <summary>
				/// Directory to delete, sent exactly as given.
				/// </summary>
				[XmlElement ("directory")]
				public System.String directory;
			}

			/// <summary>
			/// Wrapper to send the XML for a verifyDir
			/// </summary>
			[XmlRoot ("verifyDir")]
			public class VerifyDir
			{
				/// <summary>
				/// Directory whose status VerifyDir asks about.
				/// </summary>
				[XmlElement ("directory")]
				public System.String directory;
			}

			/// <summary>
			/// Wrapper to receive the XML from a verifyDirReply
			/// </summary>
			[XmlRoot ("verifyDirReply")]
			public class VerifyDirReply
			{
				/// <summary>
				/// Becomes the return value of VerifyDir.
				/// </summary>
				[XmlElement ("isDirectory")]
				public System.Boolean isDirectory;
			}

			/// <summary>
			/// Wrapper to send the XML for a copyDir
			/// </summary>
			[XmlRoot ("copyDir")]
			public class CopyDir
			{
				/// <summary>
				/// Source of a whole-directory copy.
				/// </summary>
				[XmlElement ("sourceDir")]
				public System.String sourceDir;
				/// <summary>
				/// Target of a whole-directory copy.
				/// </summary>
				[XmlElement ("destinationDir")]
				public System.String destinationDir;
			}

			/// <summary>
			/// Wrapper to send the XML for a setCurrentDir
			/// </summary>
			[XmlRoot ("setCurrentDir")]
			public class SetCurrentDir
			{
				/// <summary>
				/// New current directory, sent as given.
				/// </summary>
				[XmlElement ("directory")]
				public System.String directory;
			}

			/// <summary>
			/// Wrapper to send the XML for a getCurrentDir
			/// </summary>
			[XmlRoot ("getCurrentDir")]
			public class GetCurrentDir
			{
			}

			/// <summary>
			/// Wrapper to receive the XML from a getCurrentDirReply
			/// </summary>
			[XmlRoot ("getCurrentDirReply")]
			public class GetCurrentDirReply
			{
				/// <summary>
				/// Becomes the return value of GetCurrentDir.
				/// </summary>
				[XmlElement ("currentDir")]
				public System.String currentDir;
			}

			/// <summary>
			/// Wrapper to send the XML for a getDefaultDir
			/// </summary>
			[XmlRoot ("getDefaultDir")]
			public class GetDefaultDir
			{
			}

			/// <summary>
			/// Wrapper to receive the XML from a getDefaultDirReply
			/// </summary>
			[XmlRoot ("getDefaultDirReply")]
			public class GetDefaultDirReply
			{
				/// <summary>
				/// Becomes the return value of GetDefaultDir.
				/// </summary>
				[XmlElement ("defaultDir")]
				public System.String defaultDir;
			}
		};
	}

	/// <summary>
	/// Wrapper to receive the XML from an AckReply
	/// </summary>
	[XmlRoot]
	public class AckReply
	{
	}

	/// <summary>
	/// Wrapper to receive the XML from an Error
	/// </summary>
	[XmlRoot]
	public class MessageError
	{
		/// <summary>
		/// MarshalAs describes a fixed 128-character inline string for interop marshalling; XML
		/// serialization maps this public field by its own name, returned, and its text becomes the
		/// message of the exception each module method throws.
		/// </summary>
		[System.Runtime.InteropServices.MarshalAs (System.Runtime.InteropServices.UnmanagedType.ByValTStr, SizeConst = 128)]
		public System.String returned;
	}

	/// <summary>
	/// Proxy for version, reboot and ping calls; every method passes the module name
	/// "SystemManager" to Send.
	/// </summary>
	public class SystemManager : ISystemManager
    {
		/// <summary>
		/// Same shared Connection as every other module object built by Controller.
		/// </summary>
		protected Connection connection_;

		/// <summary>
		/// Stores the Connection unchecked.
		/// </summary>
		public SystemManager (Connection c)
		{
			connection_ = c;
		}

		/// <summary>
		/// Sends an empty getVersion request and returns the version string of the reply.
		/// </summary>
		public string GetVersion ()
		{
			CommTypes.GetVersion _comTypeObj = new CommTypes.GetVersion ();
			Object _retObj = connection_.Send ("SystemManager", _comTypeObj, typeof(SystemManager.CommTypes.GetVersionReply));
			if (_retObj is Ixbeza.IEC61131.RMI.Modules.MessageError) {
				throw new System.Exception (((Ixbeza.IEC61131.RMI.Modules.MessageError)_retObj).returned);
			} else {
				SystemManager.CommTypes.GetVersionReply _replyObj = (SystemManager.CommTypes.GetVersionReply)_retObj;
				string _retValue;
				_retValue = _replyObj.version;
				return _retValue;
			}
		}

		/// <summary>
		/// Returns as soon as an AckReply arrives; what happens to the connection after the remote
		/// side acts on the request is not handled here.
		/// </summary>
		public void Reboot ()
		{
			CommTypes.Reboot _comTypeObj = new CommTypes.Reboot ();
			Object _retObj = connection_.Send ("SystemManager", _comTypeObj, typeof(Ixbeza.IEC61131.RMI.Modules.AckReply));
			if (_retObj is Ixbeza.IEC61131.RMI.Modules.MessageError) {
				throw new System.Exception (((Ixbeza.IEC61131.RMI.Modules.MessageError)_retObj).returned);
			} else {
				// No return value
			}
		}

		/// <summary>
		/// Sends an empty ping and returns the pong string; a MessageError still throws, so a
		/// returned string shows that a reply of the expected type came back.
		/// </summary>
		public string Ping ()
		{
			CommTypes.Ping _comTypeObj = new CommTypes.Ping ();
			Object _retObj = connection_.Send ("SystemManager", _comTypeObj, typeof(SystemManager.CommTypes.PingReply));
			if (_retObj is Ixbeza.IEC61131.RMI.Modules.MessageError) {
				throw new System.Exception (((Ixbeza.IEC61131.RMI.Modules.MessageError)_retObj).returned);
			} else {
				SystemManager.CommTypes.PingReply _replyObj = (SystemManager.CommTypes.PingReply)_retObj;
				string _retValue;
				_retValue = _replyObj.pong;
				return _retValue;
			}
		}


		public class CommTypes
		{
			/// <summary>
			/// Wrapper to send the XML for a getVersion
			/// </summary>
			[XmlRoot ("getVersion")]
			public class GetVersion
			{
			}

			/// <summary>
			/// Wrapper to receive the XML from a getVersionReply
			/// </summary>
			[XmlRoot ("getVersionReply")]
			public class GetVersionReply
			{
				/// <summary>
				/// Returned unchanged by GetVersion.
				/// </summary>
				[XmlElement ("version")]
				public System.String version;
			}

			/// <summary>
			/// Wrapper to send the XML for a reboot
			/// </summary>
			[XmlRoot ("reboot")]
			public class Reboot
			{
			}

			/// <summary>
			/// Wrapper to send the XML for a ping
			/// </summary>
			[XmlRoot ("ping")]
			public class Ping
			{
			}

			/// <summary>
			/// Wrapper to receive the XML from a pingReply
			/// </summary>
			[XmlRoot ("pingReply")]
			public class PingReply
			{
				/// <summary>
				/// Returned unchanged by Ping.
				/// </summary>
				[XmlElement ("pong")]
				public System.String pong;
			}
		};
	}

	/// <summary>
	/// Proxy for linear moves on a named axis group; every method passes the module name
	/// "LinearMove" to Send and returns the segID of its reply.
	/// </summary>
	public class LinearMove : ILinearMove
	{
		/// <summary>
		/// Same shared Connection as the other modules.
		/// </summary>
		protected Connection connection_;

		/// <summary>
		/// Stores the Connection unchecked.
		/// </summary>
		public LinearMove (Connection c)
		{
			connection_ = c;
		}

		/// <summary>
		/// One target position array with a single velocity, acceleration and deceleration for the
		/// whole move; none of the values or the array length are checked here, and the segID of
		/// the reply is returned.
		/// </summary>
		public UInt64 MoveLinear (string axisGroup, double[] pos, double vel, double accel, double decel)
		{
			CommTypes.MoveLinear _comTypeObj = new CommTypes.MoveLinear ();
			_comTypeObj.axisGroup = axisGroup;
			_comTypeObj.pos = pos;
			_comTypeObj.vel = vel;
			_comTypeObj.accel = accel;
			_comTypeObj.decel = decel;
			Object _retObj = connection_.Send ("LinearMove", _comTypeObj, typeof(LinearMove.CommTypes.MoveLinearReply));
			if (_retObj is Ixbeza.IEC61131.RMI.Modules.MessageError) {
				throw new System.Exception (((Ixbeza.IEC61131.RMI.Modules.MessageError)_retObj).returned);
			} else {
				LinearMove.CommTypes.MoveLinearReply _replyObj = (LinearMove.CommTypes.MoveLinearReply)_retObj;
				UInt64 _retValue;
				_retValue = _replyObj.segID;
				return _retValue;
			}
		}

		/// <summary>
		/// Same as MoveLinear but vel, accel and decel are arrays; for example pos {10, 20} with
		/// vel {5, 5} is sent as two pos and two vel elements, and differing lengths are passed
		/// through without any check on this side.
		/// </summary>
		public UInt64 MoveLinearWithConstraints (string axisGroup, double[] pos, double[] vel, double[] accel, double[] decel)
		{
			CommTypes.MoveLinearWithConstraints _comTypeObj = new CommTypes.MoveLinearWithConstraints ();
			_comTypeObj.axisGroup = axisGroup;
			_comTypeObj.pos = pos;
			_comTypeObj.vel = vel;
			_comTypeObj.accel = accel;
			_comTypeObj.decel = decel;
			Object _retObj = connection_.Send ("LinearMove", _comTypeObj, typeof(LinearMove.CommTypes.MoveLinearWithConstraintsReply));
			if (_retObj is Ixbeza.IEC61131.RMI.Modules.MessageError) {
				throw new System.Exception (((Ixbeza.IEC61131.RMI.Modules.MessageError)_retObj).returned);
			} else {
				LinearMove.CommTypes.MoveLinearWithConstraintsReply _replyObj = (LinearMove.CommTypes.MoveLinearWithConstraintsReply)_retObj;
				UInt64 _retValue;
				_retValue = _replyObj.segID;
				return _retValue;
			}
		}

		/// <summary>
		/// Adds a frame name to the MoveLinear request; the frame string is sent as is and the
		/// segID of the reply is returned.
		/// </summary>
		public UInt64 MoveLinearByFrame (string axisGroup, string frame, double[] pos, double vel, double accel, double decel)
		{
			CommTypes.MoveLinearByFrame _comTypeObj = new CommTypes.MoveLinearByFrame ();
			_comTypeObj.axisGroup = axisGroup;
			_comTypeObj.frame = frame;
			_comTypeObj.pos = pos;
			_comTypeObj.vel = vel;
			_comTypeObj.accel = accel;
			_comTypeObj.decel = decel;
			Object _retObj = connection_.Send ("LinearMove", _comTypeObj, typeof(LinearMove.CommTypes.MoveLinearByFrameReply));
			if (_retObj is Ixbeza.IEC61131.RMI.Modules.MessageError) {
				throw new System.Exception (((Ixbeza.IEC61131.RMI.Modules.MessageError)_retObj).returned);
			} else {
				LinearMove.CommTypes.MoveLinearByFrameReply _replyObj = (LinearMove.CommTypes.MoveLinearByFrameReply)_retObj;
				UInt64 _retValue;
				_retValue = _replyObj.segID;
				return _retValue;
			}
		}

		/// <summary>
		/// Combines the frame of MoveLinearByFrame with the array constraints of
		/// MoveLinearWithConstraints; every array is sent exactly as given.
		/// </summary>
		public UInt64 MoveLinearByFrameWithConstraints (string axisGroup, string frame, double[] pos, double[] vel, double[] accel, double[] decel)
		{
			CommTypes.MoveLinearByFrameWithConstraints _comTypeObj = new CommTypes.MoveLinearByFrameWithConstraints ();
			_comTypeObj.axisGroup = axisGroup;
			_comTypeObj.frame = frame;
			_comTypeObj.pos = pos;
			_comTypeObj.vel = vel;
			_comTypeObj.accel = accel;
			_comTypeObj.decel = decel;
			Object _retObj = connection_.Send ("LinearMove", _comTypeObj, typeof(LinearMove.CommTypes.MoveLinearByFrameWithConstraintsReply));
			if (_retObj is Ixbeza.IEC61131.RMI.Modules.MessageError) {
				throw new System.Exception (((Ixbeza.IEC61131.RMI.Modules.MessageError)_retObj).returned);
			} else {
				LinearMove.CommTypes.MoveLinearByFrameWithConstraintsReply _replyObj = (LinearMove.CommTypes.MoveLinearByFrameWithConstraintsReply)_retObj;
				UInt64 _retValue;
				_retValue = _replyObj.segID;
				return _retValue;
			}
		}


		/// <summary>
		/// Request and reply shapes for LinearMove; every reply holds only a segID.
		/// </summary>
		public class CommTypes
		{
			/// <summary>
			/// Wrapper to send the XML for a moveLinear
			/// </summary>
			[XmlRoot ("moveLinear")]
			public class MoveLinear
			{
				[XmlElement ("axisGroup")]
				public System.String axisGroup;
				/// <summary>
				/// XmlElement on an array writes one pos element per item with no wrapper, so {1.5,
				/// 2.0} becomes two consecutive pos elements and element order carries the index.
				/// </summary>
				[XmlElement ("pos")]
				public System.Double[] pos;
				[XmlElement ("vel")]
				public System.Double vel;
				[XmlElement ("accel")]
				public System.Double accel;
				[XmlElement ("decel")]
				public System.Double decel;
			}

			/// <summary>
			/// Wrapper to receive the XML from a moveLinearReply
			/// </summary>
			[XmlRoot ("moveLinearReply")]
			public class MoveLinearReply
			{
				/// <summary>
				/// Unsigned 64-bit, 0 to 18446744073709551615, returned unchanged by MoveLinear.
				/// </summary>
				[XmlElement ("segID")]
				public System.UInt64 segID;
			}

			/// <summary>
			/// Wrapper to send the XML for a moveLinearWithConstraints
			/// </summary>
			[XmlRoot ("moveLinearWithConstraints")]
			public class MoveLinearWithConstraints
			{
				/// <summary>
				/// Axis group name, sent as given.
				/// </summary>
				[XmlElement ("axisGroup")]
				public System.String axisGroup;
				/// <summary>
				/// Repeated pos elements, one per array item, as in MoveLinear.
				/// </summary>
				[XmlElement ("pos")]
				public System.Double[] pos;
				/// <summary>
				/// Repeated vel elements, one per array item, unlike the single vel of MoveLinear.
				/// </summary>
				[XmlElement ("vel")]
				public System.Double[] vel;
				/// <summary>
				/// Repeated accel elements, one per array item.
				/// </summary>
				[XmlElement ("accel")]
				public System.Double[] accel;
				/// <summary>
				/// Repeated decel elements, one per array item.
				/// </summary>
				[XmlElement ("decel")]
				public System.Double[] decel;
			}

			/// <summary>
			/// Wrapper to receive the XML from a moveLinearWithConstraintsReply
			/// </summary>
			[XmlRoot ("moveLinearWithConstraintsReply")]
			public class MoveLinearWithConstraintsReply
			{
				/// <summary>
				/// Returned unchanged by MoveLinearWithConstraints.
				/// </summary>
				[XmlElement ("segID")]
				public System.UInt64 segID;
			}

			/// <summary>
			/// Wrapper to send the XML for a moveLinearByFrame
			/// </summary>
			[XmlRoot ("moveLinearByFrame")]
			public class MoveLinearByFrame
			{
				/// <summary>
				/// Axis group name, sent as given.
				/// </summary>
				[XmlElement ("axisGroup")]
				public System.String axisGroup;
				/// <summary>
				/// Frame name that sets this request apart from MoveLinear.
				/// </summary>
				[XmlElement ("frame")]
				public System.String frame;
				/// <summary>
				/// Repeated pos elements, one per array item.
				/// </summary>
				[XmlElement ("pos")]
				public System.Double[] pos;
				/// <summary>
				/// Single vel value for the whole move.
				/// </summary>
				[XmlElement ("vel")]
				public System.Double vel;
				/// <summary>
				/// Single accel value for the whole move.
				/// </summary>
				[XmlElement ("accel")]
				public System.Double accel;
				/// <summary>
				/// Single decel value for the whole move.
				/// </summary>
				[XmlElement ("decel")]
				public System.Double decel;
			}

			/// <summary>
			/// Wrapper to receive the XML from a moveLinearByFrameReply
			/// </summary>
			[XmlRoot ("moveLinearByFrameReply")]
			public class MoveLinearByFrameReply
			{
				/// <summary>
				/// Returned unchanged by MoveLinearByFrame.
				/// </summary>
				[XmlElement ("segID")]
				public System.UInt64 segID;
			}

			/// <summary>
			/// Wrapper to send the XML for a moveLinearByFrameWithConstraints
			/// </summary>
			[XmlRoot ("moveLinearByFrameWithConstraints")]
			public class MoveLinearByFrameWithConstraints
			{
				/// <summary>
				/// Axis group name, sent as given.
				/// </summary>
				[XmlElement ("axisGroup")]
				public System.String axisGroup;
				/// <summary>
				/// Frame name, sent as given.
				/// </summary>
				[XmlElement ("frame")]
				public System.String frame;
				/// <summary>
				/// Repeated pos elements, one per array item.
				/// </summary>
				[XmlElement ("pos")]
				public System.Double[] pos;
				/// <summary>
				/// Repeated vel elements, one per array item.
				/// </summary>
				[XmlElement ("vel")]
				public System.Double[] vel;
				/// <summary>
				/// Repeated accel elements, one per array item.
				/// </summary>
				[XmlElement ("accel")]
				public System.Double[] accel;
				/// <summary>
				/// Repeated decel elements, one per array item.
				/// </summary>
				[XmlElement ("decel")]
				public System.Double[] decel;
			}

			/// <summary>
			/// Wrapper to receive the XML from a moveLinearByFrameWithConstraintsReply
			/// </summary>
			[XmlRoot ("moveLinearByFrameWithConstraintsReply")]
			public class MoveLinearByFrameWithConstraintsReply
			{
				/// <summary>
				/// Returned unchanged by MoveLinearByFrameWithConstraints.
				/// </summary>
				[XmlElement ("segID")]
				public System.UInt64 segID;
			}
		};
	}

	/// <summary>
	/// Proxy with a single call that fetches the IO list; it passes the module name "IOManager" to
	/// Send.
	/// </summary>
	public class IOManager : IIOManager
	{
		/// <summary>
		/// Same shared Connection as the other modules.
		/// </summary>
		protected Connection connection_;

		/// <summary>
		/// Sends an empty getIOList request and returns the io array of the reply itself, not a
		/// copy, so callers get whatever array Send produced.
		/// </summary>
		public Ixbeza.IEC61131.RMI.Modules.IODescriptor[] GetIOList ()
		{
			CommTypes.GetIOList _comTypeObj = new CommTypes.GetIOList ();
			Object _retObj = connection_.Send ("IOManager", _comTypeObj, typeof(IOManager.CommTypes.GetIOListReply));
			if (_retObj is Ixbeza.IEC61131.RMI.Modules.MessageError) {
				throw new System.Exception (((Ixbeza.IEC61131.RMI.Modules.MessageError)_retObj).returned);
			} else {
				IOManager.CommTypes.GetIOListReply _replyObj = (IOManager.CommTypes.GetIOListReply)_retObj;
				Ixbeza.IEC61131.RMI.Modules.IODescriptor[] _retValue;
				_retValue = _replyObj.io;
				return _retValue;
			}
		}
		/// <summary>
		/// Stores the Connection unchecked, as the other module constructors do.
		/// </summary>
		public IOManager (Connection c)
		{
			connection_ = c;
		}


		/// <summary>
		/// Request and reply shapes for IOManager.
		/// </summary>
		public class CommTypes
		{
			/// <summary>
			/// Wrapper to send the XML for a getIOList
			/// </summary>
			[XmlRoot ("getIOList")]
			public class GetIOList
			{
			}

			/// <summary>
			/// Wrapper to receive the XML from a getIOListReply
			/// </summary>
			[XmlRoot ("getIOListReply")]
			public class GetIOListReply
			{
				/// <summary>
				/// Repeated io elements, one per descriptor, gathered into this array on read.
				/// </summary>
				[XmlElement ("io")]
				public Ixbeza.IEC61131.RMI.Modules.IODescriptor[] io;
			}
		};
	}

	/// <summary>
	/// The following are low level classes that package the atomic RMI methods and are grouped by Interface into C# modules.
	/// The form is an object holding the methods in one namespace with an overarching assessor class Controller.
	/// A side effect of this is that a Controller object is used to hold the tcp/ip connection with the Controller.
	/// </summary>
	public class Controller
	{
		protected const int defaultPort = 4040;

		/// <summary>
		/// The one Connection every module object shares; it is created in the constructor and
		/// never replaced.
		/// </summary>
		protected Connection connection_;

		/// <summary>
		/// One proxy per remote module, all created eagerly in the constructor and exposed only
		/// through interface-typed properties.
		/// </summary>
		protected AlarmManager alarmManager_;
		protected AlarmUtility alarmUtility_;
		protected AnalogInput analogInput_;
		protected AnalogOutput analogOutput_;
		protected ArchiveUtility archiveUtility_;
		protected Axis axis_;
		protected AxisGroup axisGroup_;
		protected AxisManager axisManager_;
		protected ConfigManager configManager_;
		protected ConfigUtility configUtility_;
		protected Diagnostics diagnostics_;
		protected DriveParam driveParam_;
		protected IOManager ioManager_;
		protected IPSettings ipSettings_;
		protected LinearMove linearMove_;
		protected Logger logger_;
		protected LogicalInput logicalInput_;
		protected LogicalOutput logicalOutput_;
		protected MotionManager motionManager_;
		protected RotaryMove rotaryMove_;
		protected SystemManager systemManager_;
		protected SystemUtility systemUtility_;
		protected TimeOfDayClock timeOfDayClock_;
		protected TorqueMove torqueMove_;
		protected VelocityMove velocityMove_;

		/// <summary>
		/// Builds the shared Connection first, registers the error reply type, then constructs
		/// every module with that same Connection, so all modules exist before any connection is
		/// made.
		/// </summary>
		public Controller ()
		{
			// Created before any module, since every module constructor below takes it as an
			// argument.
			connection_ = new Connection ();
			// List types that the Controller may return as error responses
			connection_.AddErrorType (typeof(Ixbeza.IEC61131.RMI.Modules.MessageError));

			// Must come before alarmUtility_, which is given this instance as well as the
			// Connection.
			alarmManager_ = new AlarmManager (connection_);
			// The only module here built from another module as well as the Connection.
			alarmUtility_ = new AlarmUtility (connection_, alarmManager_);
			analogInput_ = new AnalogInput (connection_);
			analogOutput_ = new AnalogOutput (connection_);
			archiveUtility_ = new ArchiveUtility (connection_);
			axis_ = new Axis (connection_);
			axisGroup_ = new AxisGroup (connection_);
			axisManager_ = new AxisManager (connection_);
			configManager_ = new ConfigManager (connection_);
			configUtility_ = new ConfigUtility (connection_);
			driveParam_ = new DriveParam (connection_);
			diagnostics_ = new Diagnostics (connection_);
			ioManager_ = new IOManager (connection_);
			ipSettings_ = new IPSettings (connection_);
			linearMove_ = new LinearMove (connection_);
			logger_ = new Logger (connection_);
			logicalInput_ = new LogicalInput (connection_);
			logicalOutput_ = new LogicalOutput (connection_);
			motionManager_ = new MotionManager (connection_);
			rotaryMove_ = new RotaryMove (connection_);
			systemManager_ = new SystemManager (connection_);
			systemUtility_ = new SystemUtility (connection_);
			timeOfDayClock_ = new TimeOfDayClock (connection_);
			torqueMove_ = new TorqueMove (connection_);
			velocityMove_ = new VelocityMove (connection_);
		}

		/// <summary>
		/// Forwards to the shared Connection; the module objects hold the same reference, so they
		/// need no rebuilding after a connect.
		/// </summary>
		public void Connect (string ipAddress)
		{
			connection_.Connect (ipAddress);
		}

		/// <summary>
		/// Forwards to the shared Connection, affecting every module at once.
		/// </summary>
		public void Disconnect ()
		{
			connection_.Disconnect ();
		}

		/// <summary>
		/// Reads and writes the TimeOut of the shared Connection, so one value governs calls from
		/// every module.
		/// </summary>
		public Int32 DefaultCommTimeout
		{
			get { return connection_.TimeOut; }
			set { connection_.TimeOut = value; }
		}

		/// <summary>
		/// Each property returns the stored field typed as its interface, the same instance on
		/// every read, so callers see only interface members.
		/// </summary>
		public IAlarmManager AlarmManager
		{
			get 
			{		
				return alarmManager_;
			}
		}

		/// <summary>
		/// Returns the object that was built around alarmManager_ as well as the Connection.
		/// </summary>
		public IAlarmUtility AlarmUtility
		{
			get 
			{		
				return alarmUtility_;
			}
		}

		public IAnalogInput AnalogInput
		{
			get 
			{		
				return analogInput_;
			}
		}

		public IAnalogOutput AnalogOutput
		{
			get 
			{		
				return analogOutput_;
			}
		}

		public IArchiveUtility ArchiveUtility
		{
			get 
			{		
				return archiveUtility_;
			}
		}

		public IAxis Axis
		{
			get 
			{		
				return axis_;
			}
		}

		public IAxisGroup AxisGroup
		{
			get 
			{		
				return axisGroup_;
			}
		}

		public IAxisManager AxisManager
		{
			get 
			{		
				return axisManager_;
			}
		}

		/// <summary>
		/// Returns the ConfigManager proxy defined in this file, typed as IConfigManager.
		/// </summary>
		public IConfigManager ConfigManager
		{
			get 
			{		
				return configManager_;
			}
		}

		public IConfigUtility ConfigUtility
		{
			get 
			{		
				return configUtility_;
			}
		}

		public IDiagnostics Diagnostics
		{
			get 
			{		
				return diagnostics_;
			}
		}

		public IDriveParam DriveParam
		{
			get 
			{		
				return driveParam_;
			}
		}

		/// <summary>
		/// Returns the IOManager proxy defined in this file, typed as IIOManager.
		/// </summary>
		public IIOManager IOManager
		{
			get 
			{		
				return ioManager_;
			}
		}

		/// <summary>
		/// Returns the IPSettings proxy defined in this file, typed as IIPSettings.
		/// </summary>
		public IIPSettings IPSettings
		{
			get 
			{		
				return ipSettings_;
			}
		}

		/// <summary>
		/// Returns the LinearMove proxy defined in this file, typed as ILinearMove.
		/// </summary>
		public ILinearMove LinearMove
		{
			get 
			{		
				return linearMove_;
			}
		}

		public ILogger Logger
		{
			get 
			{		
				return logger_;
			}
		}

		public ILogicalInput LogicalInput
		{
			get 
			{		
				return logicalInput_;
			}
		}

		public ILogicalOutput LogicalOutput
		{
			get 
			{		
				return logicalOutput_;
			}
		}

		public IMotionManager MotionManager
		{
			get 
			{		
				return motionManager_;
			}
		}

		public IRotaryMove RotaryMove
		{
			get 
			{		
				return rotaryMove_;
			}
		}

		/// <summary>
		/// Returns the SystemManager proxy defined in this file, typed as ISystemManager.
		/// </summary>
		public ISystemManager SystemManager
		{
			get 
			{		
				return systemManager_;
			}
		}

		public ISystemUtility SystemUtility
		{
			get 
			{		
				return systemUtility_;
			}
		}

		public ITimeOfDayClock TimeOfDayClock
		{
			get 
			{		
				return timeOfDayClock_;
			}
		}

		public ITorqueMove TorqueMove
		{
			get 
			{		
				return torqueMove_;
			}
		}

		/// <summary>
		/// Last of the module accessors; like the others it returns the same instance on every
		/// read.
		/// </summary>
		public IVelocityMove VelocityMove
		{
			get 
			{		
				return velocityMove_;
			}
		}	
	}
}
