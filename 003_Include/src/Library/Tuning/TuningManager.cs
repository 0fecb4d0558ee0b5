/*
 * Declares abstract per-axis logging operations that produce move logs. It also provides an
 * internal hook that stores the RMI manager for subclasses to use.
 */
using Ixbeza.IEC61131.RMI.Modules;
using Ixbeza.IEC61131.RMI.Util;
using Ixbeza.IEC61131.IdeMotion.TestMove;

namespace Ixbeza.IEC61131.IdeMotion
{
    public abstract class TuningManager
    {
        protected IIdeRmiManager rmiManager_;

        public abstract bool InitializeLogging(string axisName);

        public abstract MoveLog UninitializeLogging(string axisName);

        public abstract MoveLog GetMoveLog();

        public abstract MoveLog LastMoveLog { get; }

        public abstract void ProcessLog();

        /// <summary>
        /// Internal, so only this assembly can supply the manager. Subclasses read it through
        /// rmiManager_.
        /// </summary>
        internal virtual void SetRmiManager(IIdeRmiManager rmiManager)
        {
            rmiManager_ = rmiManager;
        }
    }
}
