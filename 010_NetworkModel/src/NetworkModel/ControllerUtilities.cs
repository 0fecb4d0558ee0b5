/*
 * Bundles the controller resource, the I/O id generator and the device id manager supplied at
 * construction, plus an axis-conditions object, so they can be handed around together.
 */
using Ixbeza.IEC61131.RemoteProject;

namespace Ixbeza.IEC61131.NetworkModel
{
    public class ControllerUtilities
    {
        private IControllerResource resource_;
        private IoIdGenerator ioIdGenerator_;
        private AxisConditions axisStates_;
        private DeviceIdManager idManager_;

        public ControllerUtilities(IControllerResource resource, IoIdGenerator ioIdGenerator, DeviceIdManager idManager)
        {
            resource_ = resource;
            ioIdGenerator_ = ioIdGenerator;
            idManager_ = idManager;
        }

        public IoIdGenerator IoIdGenerator
        {
            get
            {
                return ioIdGenerator_;
            }
        }

        public DeviceIdManager IdManager
        {
            get
            {
                return idManager_;
            }
        }

        public IControllerResource Resource
        {
            get
            {
                return resource_;
            }
        }

        public AxisConditions AxisStates
        {
            get
            {
                return axisStates_;
            }
        }

        /// <summary>
        /// AxisStates is null until this runs. Each call replaces any earlier AxisConditions with a
        /// new one.
        /// </summary>
        public void InitializeAxisStates()
        {
            axisStates_ = new AxisConditions();
        }
    }
}
