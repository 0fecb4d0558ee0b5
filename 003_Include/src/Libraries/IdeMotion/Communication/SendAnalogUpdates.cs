/*
 * Declares two analog input update overloads, the second also taking a caller state object.
 */
namespace Ixbeza.IEC61131.IdeMotion
{
    public class SendAnalogUpdates
    {
        public void UpdateAnalogInputsAsync(IoStateChangeEventArgs e)
        {
        }

        public void UpdateAnalogInputsAsync(IoStateChangeEventArgs e, object userState)
        {
        }
    }
}
