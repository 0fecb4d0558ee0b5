/*
 * Abstract base that reports a servo network axis limit, using rmiManager_ supplied through
 * SetRmiManager.
 */
using System;
using Ixbeza.IEC61131.NetworkModel;

namespace Ixbeza.IEC61131.IdeMotion
{

    public abstract class IdeServoNetManager 
    {
        protected IIdeRmiManager rmiManager_;

        public abstract UInt32 GetAxisLimit();

        internal void SetRmiManager(IIdeRmiManager rmiManager)
        {
            rmiManager_ = rmiManager;
        }
    }
}
