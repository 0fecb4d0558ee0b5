using System;

namespace Ixbeza.IEC61131.IdeMotion
{
    /// <summary>
    /// Event argument for changes in state
    /// </summary>
    public class AxisStateChangedEventArgs : EventArgs
    {
        private string axisName_;
        private IAxisState axisState_;

        /// <summary>
        /// Constructor. 
        /// </summary>
        /// <param name="axisName">The name of the axis</param>
        /// <param name="axisState">The new IAxisState</param>
        public AxisStateChangedEventArgs(string axisName, IAxisState axisState)
        {
            axisName_ = axisName;
            axisState_ = axisState;
        }
        /// <summary>
        /// Gets the name of the axis of which the state has changed
        /// </summary>
        public string AxisName
        {
            get { return axisName_; }
        }
        /// <summary>
        /// Gets the new IAxisState
        /// </summary>
        public IAxisState AxisState
        {
            get { return axisState_; }
        }
    }
}
