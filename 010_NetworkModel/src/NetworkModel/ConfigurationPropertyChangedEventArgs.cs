/*
 * Event data that carries a configuration property's value from before the change.
 */
using System;

namespace Ixbeza.IEC61131.NetworkModel
{
    public class ConfigurationPropertyValueChangedEventArgs : EventArgs
    {
        private string orginalValue_ ;

        public string OriginalValue
        {
            get { return orginalValue_; }
            set { orginalValue_ = value; }
        }
    }
}
