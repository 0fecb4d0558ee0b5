namespace Ixbeza.IEC61131.IdeMotion
{
    class NullAxisMotionState : IAxisMotionState
    {

        public void AddMoveRequest(MoveData move)
        {
        }

        public MoveData NextMoveRequest()
        {
            return null;
        }

        public bool ClearMoves()
        {
            return true;
        }

        public int MovesEnqueued()
        {
            return 0;
        }

        public bool IsMoving()
        {
            return false;
        }
    }
}
