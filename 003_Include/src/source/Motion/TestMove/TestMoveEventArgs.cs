/*
 * Event arguments that carry the name of the axis a test-move event is about; the name is fixed at
 * construction and read through AxisName.
 */
using System;

namespace Ixbeza.IEC61131.IdeMotion.TestMove
{
	public class TestMoveEventArgs : EventArgs
	{
        #region Data Members

        private string axisName_;

        #endregion /Data Members

        #region Constructor

        public TestMoveEventArgs(string axisName)
        {
            this.axisName_ = axisName;
        }

        #endregion /Constructor

        #region Public Members
        public string AxisName
        {
            get
            {
                return axisName_;
            }
        }
        #endregion /Public Members
    }
}
