/*
 * Pairs a remote type with the object that serves it. It can be built empty and filled through its
 * settable properties, or built with both values at once.
 */
using System;

namespace Ixbeza.IEC61131.IdeMotion.Communication
{
    public class RemoteObjectMapping
    {
        System.Type remoteType_;
        object remoteObject_;

        public RemoteObjectMapping()
        {
        }

        public RemoteObjectMapping(System.Type remoteType, object remoteObject)
        {
            remoteType_ = remoteType;
            remoteObject_ = remoteObject;
        }

        public System.Type RemoteType
        {
            get { return remoteType_; }
            set { remoteType_ = value; }
        }

        public object RemoteObject
        {
            get { return remoteObject_; }
            set { remoteObject_ = value; }
        }
    }
}
