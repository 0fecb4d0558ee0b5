/*
 * Declares the delegate for a drive-parameters reset event, which receives only the sender.
 */
namespace Ixbeza.IEC61131.NetworkModel 
{
   public delegate void DriveParametersResetEventHandler(object sender);
}
