/*
 * Subclasses IdeServoNetManager, overriding only GetAxisLimit to return a fixed limit of 16.
 */
namespace Ixbeza.IEC61131.IdeMotion
{
    public class NullServoNetManager : IdeServoNetManager
    {
        public NullServoNetManager()
        {
        }

        public override uint GetAxisLimit()
        {
            return 16;
        }
    }
}
