/*
 * Holds one axis's latest feedback sample. The axis name is fixed at construction, while position,
 * velocity, torque and position error start at zero and can be set freely.
 */
namespace Ixbeza.IEC61131.IdeMotion
{
    public class AxisFeedbackData
    {
        private string axisName_;
        private double position_;
        private double velocity_;
        private double torque_;
        private double positionError_;

        /// <summary>
        /// A new instance reads as a stationary axis with zero error.
        /// NullIdeAxisManager.LatestFeedback returns such an instance.
        /// </summary>
        public AxisFeedbackData(string axisName)
        {
            axisName_ = axisName;
            position_ = 0;
            velocity_ = 0;
            torque_ = 0;
            positionError_ = 0;
        }

        public string AxisName
        {
            get { return axisName_; }
        }

        public double Position
        {
            get { return position_; }
            set { position_ = value; }
        }

        public double Velocity
        {
            get { return velocity_; }
            set { velocity_ = value; }
        }

        public double Torque
        {
            get { return torque_; }
            set { torque_ = value; }
        }

        public double PositionError
        {
            get { return positionError_; }
            set { positionError_ = value; }
        }
    }
}
