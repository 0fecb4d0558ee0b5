using System;

namespace Ixbeza.IEC61131.NetworkModel
{
    /// <summary>
    /// Represents an instance of a parameter, it has a Project value
    /// and a defualt value.  The project value is initially defaulted. 
    /// Valild values will be enforced.
    /// </summary>
    class DeviceInstanceParameter : IComparable, IDeviceInstanceParameter
    {
        //The value that the user sets
        private IDeviceValue projectValue_;

        //This is the parameter
        private IParameter parameter_;

        /// <summary>
        /// The node this parameter belongs to. It is not used by Equals or CompareTo.
        /// </summary>
        private DeviceNode owner_;

        /// <summary>
        /// Indexed by IDigit.DigitId. Null when the parameter has no Mechatrolink switch.
        /// </summary>
        private IInstanceDigit[] digits_;

        private IUserUnit units_;
        
        /// <summary>
        /// This event is raised when the 
        /// value of the parameter is changed
        /// and accepted by the device
        /// </summary>
        public event ParameterValueChangedEventHandler ParameterValueChanged;

        /// <summary>
        /// Constructs a new instance paramter
        /// </summary>
        /// <param name="parameter">the library parameter for this instance</param>
        /// <param name="owner">The owner of the parameter</param>
        /// <param name="units">The user units</param>
        public DeviceInstanceParameter(IParameter parameter, DeviceNode owner, IUserUnit units)
        {
            parameter_ = parameter;
            owner_ = owner;
            // Digits must be built before the value is created, because GetDeviceValue receives
            // digits_.
            BuildSwitchDigits();
            projectValue_ = DeviceValueFactory.GetDeviceValue(parameter_, digits_);
            // The value's change event is forwarded through this instance's ParameterValueChanged.
            projectValue_.ParameterValueChanged += new
                ParameterValueSetEventHandler(OnParameterValueChanged);
            // units_ is still null while GetDeviceValue runs above.
            units_ = units;
        }

        /// <summary>
        /// Re-raises the value's event with this instance as the sender and passes on FromAxis
        /// unchanged.
        /// </summary>
        private void OnParameterValueChanged(object sender, ParameterValueSetEventArgs e)
        {
            if (ParameterValueChanged != null)
            {
                ParameterValueChanged(this, new
                    DeviceInstanceParameterChangedEventArgs(this, e.FromAxis));
            }
        }


        private void BuildSwitchDigits()
        {
            if (parameter_.MechatrolinkSwitch == null)
            {
                return;
            }
            // Four fixed slots. A DigitId outside 0..3 throws IndexOutOfRangeException. Slots with
            // no digit stay null, and a repeated DigitId overwrites the earlier digit.
            digits_ = new InstanceDigit[4];
            foreach (IDigit digit in parameter_.MechatrolinkSwitch)
            {
                if (digit != null)
                {
                    digits_[digit.DigitId] = new InstanceDigit(digit);
                }
            }
        }


        /// <summary>
        /// The value of the parameter
        /// </summary>
        public IDeviceValue ProjectValue
        {
            get { return projectValue_; }
        }

        /// <summary>
        /// The device node that owns the parameter
        /// </summary>
        public DeviceNode OwnerNode
        {
            get
            {
                return owner_;
            }
        }

        /// <summary>
        /// The parameter that this instanceparameter represents
        /// </summary>
        public IParameter DeviceParameter
        {
            get
            {
                return parameter_;
            }
        }

        /// <summary>
        /// The units associated with the parameter
        /// </summary>
        public IUserUnit Units
        {
            get { return units_; }
        }

        /// <summary>This returns the Hash of this object</summary>
        public override int GetHashCode()
        {
            // A constant hash keeps the contract with Equals, whose result changes as SetValue
            // alters the value. The cost is that every instance lands in the same hash bucket.
            return -1;
        }


        /// <summary>
        /// The value of the parameter in primitive form.  For instance
        /// it will return a string, int, enum for the value it 
        /// is pointing to
        /// </summary>
        /// <returns>The value of the parameter</returns>
        public object ParameterValue
        {
            get
            {
                return projectValue_.GetValue();
            }
        }
        /// <summary>
        /// Checks the equality of two instance parameters
        /// </summary>
        /// <param name="obj">This argument is examined</param>
        /// <returns>Whether or not they are equal</returns>
        public override bool Equals(object obj)
        {
            if (obj == null)
            {
                return false;
            }

            if (obj is DeviceInstanceParameter)
            {
                DeviceInstanceParameter paramCompare = (DeviceInstanceParameter)obj;
                // Equality uses only the value and the library parameter. Owner and units are
                // ignored.
                return (projectValue_.Equals(paramCompare.ProjectValue) &&
                    parameter_.Equals(paramCompare.DeviceParameter));
            }
            return false;
        }

        /// <summary>
        /// Compares the ids of the parameters, sorting list...
        /// </summary>
        /// <param name="obj">The object to compare with</param>
        /// <returns>-1,0,1 if less than, equals to,
        /// or greater than</returns>
        /// <exception cref="System.ArgumentNullException">
        /// If obj is null.
        /// </exception>
        /// <exception cref="System.ArgumentException">
        /// if obj is neither a DeviceInstanceParameter nor a
        /// ConfigurationDevicePropertyKey
        /// </exception>
        public int CompareTo(object obj)
        {
            // Accepts either another instance parameter or a ConfigurationDevicePropertyKey, so a
            // sorted list of parameters can be compared against a key.
            if (obj == null)
            {
                throw new ArgumentNullException();
            }

            if (obj is DeviceInstanceParameter)
            {
                // Orders by library parameter first, then by value.
                IDeviceInstanceParameter dipObj = (IDeviceInstanceParameter)obj;
                if (this.parameter_.CompareTo(
                    dipObj.DeviceParameter) != 0)
                {
                    return this.parameter_.CompareTo(dipObj.DeviceParameter);
                }
                return this.projectValue_.CompareTo(dipObj.ProjectValue);
            }
            else if(obj is ConfigurationDevicePropertyKey)
            {
                // Keys are ordered by property number, then part number.
                ConfigurationDevicePropertyKey key = (ConfigurationDevicePropertyKey)obj;
                if(this.parameter_.PropertyNumber.CompareTo(key.PropertyNumber) != 0)
                {
                    return this.parameter_.PropertyNumber.CompareTo(key.PropertyNumber);
                }
                return this.parameter_.PartNumber.CompareTo(key.PartNumber);
            }    
            else
            {
                throw new ArgumentException();
            }
        }
        /// <summary>This returns the instance digit association 
        /// with the digit if there is one</summary>
        /// <param name ="digitId">The digit id</param>
        /// <returns>The Instance digit asociated with the id</returns>
        public IInstanceDigit GetDigit(int digitId)
        {
            if (digits_ != null)
            {
                // A digitId outside 0..3 throws. A slot with no digit returns null.
                return digits_[digitId];
            }
            return null;
        }

        /// <summary>
        /// The instance digits of the parameter, null if the
        /// parameter has no switch digits
        /// </summary>
        public IInstanceDigit[] Digits
        {
            get
            {
                return digits_;
            }
        }

        /// <summary>
        /// This sets the value of the parameter in primitive form.  For instance
        /// it will accept a string, int, enum value to set.
        /// <exception cref="System.ArgumentException">If val's type
        /// does not match what is expect for the primitive data type it is 
        /// is pointing to.  Also raised when and invalid value is set.
        /// </exception>
        /// </summary>
        /// <param name="val">The value to set</param>
        public void SetValue(object val)
        {
            //first check range, then set the value
            RangeValidation.ValidateRange(parameter_, val, units_);
            // ValidateRange runs first, so a value it rejects is never stored.
            projectValue_.SetValue(val);
        }

        /// <summary>
        /// This method should only be called when an update
        /// from the axis returns an value that differs from
        /// the known intent value
        /// </summary>
        /// <param name="val">
        /// The updated value
        /// </param>
        /// <exception cref="System.ArgumentException">If val's type
        /// does not match what is expect for the primitive data type it is 
        /// is pointing to.  Also raised when and invalid value is set.
        /// </exception>
        public void SetFromAxisValue(UInt64 val)
        {
            // No range validation is done here, unlike SetValue.
            projectValue_.SetFromAxisValue(val);
        }


        /// <summary>
        /// Determines if the parameter is set
        /// to it's default value
        /// </summary>
        /// <returns>True if the value
        /// is set to its default, false
        /// </returns>
        public bool IsSetToDefault()
        {
            // Compares the value's text with DefaultValue using a culture-sensitive string
            // comparison. A value that formats differently from the default text counts as not
            // default.
            return projectValue_.ToString().CompareTo(
                parameter_.DefaultValue) == 0;
        }

        /// <summary>
        /// Sets the value of the parameter back to its default
        /// value.
        /// </summary>
        internal void SetToDefault()
        {
            // Bypasses RangeValidation and sets the default text directly.
            projectValue_.SetValue(parameter_.DefaultValue);
        }
    }
}
