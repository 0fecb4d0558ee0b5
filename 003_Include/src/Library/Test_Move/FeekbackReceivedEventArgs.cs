/*
 * Carries one axis feedback sample and the number of moves still queued, for an event. The numeric
 * readings are stored as given and rounded only when read.
 */
using System;

namespace Ixbeza.IEC61131.IdeMotion.TestMove
{
    /// <summary>
    /// Arguments that deal with an event containing feedback
    /// information.
    /// </summary>
    public class FeekbackReceivedEventArgs : EventArgs
    {
        private double positionError_;
        private double actualPosition_;
        private double actualSpeed_;
        private double actualTorque_;
        private int movesLeft_;
        private string axisName_;

        /// <summary>
        /// The parameter order differs from the field order: position, speed, torque, then error.
        /// Two swapped doubles would still compile.
        /// </summary>
        public FeekbackReceivedEventArgs(string axisName, double actualPosition, double actualSpeed, double acutalTorque, double positionError, int movesLeft)
        {
            actualPosition_ = actualPosition;
            actualSpeed_ = actualSpeed;
            actualTorque_ = acutalTorque;
            positionError_ = positionError;
            movesLeft_ = movesLeft;
            axisName_ = axisName;
        }

        public string AxisName
        {
            get { return axisName_; }
        }

        public double ActualPosition
        {
            // Rounds to four decimal places when read. For example, 12.345678 reads as 12.3457,
            // while the stored value keeps full precision.
            get { return Math.Round(actualPosition_, 4); }
        }

        public double ActualSpeed
        {
            get { return Math.Round(actualSpeed_, 4); }
        }

        public double ActualTorque
        {
            get { return Math.Round(actualTorque_, 4); }
        }

        public double PositionError
        {
            get { return Math.Round(positionError_, 4); }
        }

        public int MovesLeft
        {
            // Returned as stored with no rounding, since it is a whole count.
            get { return movesLeft_; }
        }

    }
}
