/*
 * Carries the text of a communication error to event handlers, set once at construction and read
 * through Message.
 */
using System;

namespace Ixbeza.IEC61131.IdeMotion
{
    public class CommunicationErrorEventArgs : EventArgs
    {
        string message_;
        public CommunicationErrorEventArgs(string message)
        {
            message_ = message;
        }

        public string Message
        {
            get { return message_; }
        }
    }
}
