using System;

namespace Ixbeza.IEC61131.NetworkModel
{
    /// <summary>
    /// The SpaceUnit structure represents a physical unit of measurement
    /// , in a user space.
    /// </summary>
    /// <version major="1" minor="0" edit="0"/>
    public struct SpaceUnit
    {

        private String userUnit_;

        private double conversionFactor_;

        private double motorUnitsPerRevoution_;


        /// <summary>
        /// Constructs a SpaceUnit object
        /// </summary>
        /// <param name="userUnit">The user unit</param>
        /// <param name="conversionFactor">The conversion PolRev/UserUnit</param>
        /// <param name="motorUnits">Motor Units per revolution of the axis</param>
        public SpaceUnit(
            String userUnit,
            double conversionFactor,
            double motorUnits)
        {
            if (userUnit == null)
            {
                throw new ArgumentNullException("userUnit");
            }
            userUnit_= userUnit;
            motorUnitsPerRevoution_ = motorUnits;
            conversionFactor_ = conversionFactor;
        }

        /// <value>The user unit</value>
        public String UserUnit
        {
            get
            {
                return userUnit_;
            }
        }


        /// <value>The conversion between PolRev/UserUnit</value>
        public double ConversionFactor
        {
            get
            {
                return conversionFactor_;
            }
        }


        /// <value>This represents the amount of physical movement in the User
        /// space that occurs after one revolution of the motor.  For rotary this
        /// would be a number like 360.  A linear axis would have a value of
        /// n user, where n = 1 polar rev / conversion factor.</value>
        public double MotorUnitsPerRevoution
        {
            get
            {
                return motorUnitsPerRevoution_;
            }
        }
    }
}
