/*
 * Asks the controller, over the RMI connection, for the maximum number of axes it supports. Falls
 * back to zero when there is no manager or the request fails.
 */
using Ixbeza.IEC61131.RMI.Util;

namespace Ixbeza.IEC61131.IdeMotion
{
    public class OnlineServoNetManager : IdeServoNetManager
    {
        public OnlineServoNetManager()
        {
        }


        /// ****************************************************************************/
        ///   This function returns the maximum axis count that the controller supports.
        /// ****************************************************************************/
        public override uint GetAxisLimit()
        {
            try
            {
                if (rmiManager_ != null)
                {
                    return rmiManager_.Controller.AxisManager.GetMaxAxisCount();
                }
            }
            catch
            {
                // Any exception during the request is reported as a servo network communication
                // error before 0 is returned.
                rmiManager_.HandleCommunicationError(CommunicationErrorMessages.ServoNetError);
            }
            // Zero is also the result when rmiManager_ is null.
            return 0;
        }
    }
}
