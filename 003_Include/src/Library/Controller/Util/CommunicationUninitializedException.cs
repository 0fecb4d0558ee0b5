using System;

namespace Ixbeza.IEC61131.IdeMotion.Communication
{
	/// <summary>
	/// Exception thrown when the ControllerCommunicationManager is used before
	/// the SetIpAddress member function has been called.
	/// </summary>
	public class CommunicationUninitializedException : Exception
	{
		public CommunicationUninitializedException()
		{

		}
	}
}
