namespace Ixbeza.IEC61131.IdeMotion.TestMove
{
    /// <summary>
    /// Contains the axis name assigned in the whole system.
    /// </summary>
    public class AxisInfo
    {
        private string axisName_;

        public AxisInfo(string axisName)
        {
            axisName_ = axisName;
        }

        public string AxisName
        {
            get { return axisName_; }
        }
    }
}
