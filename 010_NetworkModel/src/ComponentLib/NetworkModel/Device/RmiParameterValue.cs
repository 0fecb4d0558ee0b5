/*
 * Pairs a value with the parameter it belongs to and rejects null for either one at construction.
 * Equals and GetHashCode combine both parts.
 */
using System;

namespace Ixbeza.IEC61131.NetworkModel
{
    class RmiParameterValue : IRmiParameterValue
    {
        private object value_;
        private IRmiParameter parameter_;

        public RmiParameterValue(object value, IRmiParameter parameter)
        {
            value_ = value;
            parameter_ = parameter;

            // These checks run after the fields are assigned, but a failed check means the object
            // is never returned, so Equals and GetHashCode can rely on both fields being non-null.
            if(parameter_ == null){
                throw new System.ArgumentNullException("Parameter cannot be null.");
            }          
            if(value_ == null){
                throw new System.ArgumentNullException("Value cannot be null.");
            }
        }
        public object Value
        {    
            get
            {
                return value_;
            }
        }
        public IRmiParameter Parameter
        {
            get
            {
                return parameter_;
            }
        }      
        public override bool Equals(object obj)
        {
            if (obj is RmiParameterValue)
            {
                RmiParameterValue p = (RmiParameterValue)obj;
                // The value is compared with its own Equals, so boxed numbers match only when both
                // their type and value match; a boxed int 5 does not equal a boxed long 5.
                return parameter_.Equals(p.Parameter) && value_.Equals(p.Value);              
            }
            return false;
        }
        public override int GetHashCode()
        {
            int hash = 29;
            return hash + value_.GetHashCode() * 17 + parameter_.GetHashCode() * 17;
        }

    }
}
