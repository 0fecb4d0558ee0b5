/*
 * Builds device instance parameters: each call wraps the given parameter and device node together
 * with the user units that the shared UserUnitFactory returns for the parameter's unit type.
 */
namespace Ixbeza.IEC61131.NetworkModel
{
    public class DeviceInstanceParameterFactory
    { 
        UserUnitFactory unitFactory_;
        
        public DeviceInstanceParameterFactory(UserUnitFactory unitFactory)
        {
            unitFactory_ = unitFactory;
        }

        public IDeviceInstanceParameter GetParameter(IParameter parameter, DeviceNode node)
        {
            return new DeviceInstanceParameter(parameter, 
                node, unitFactory_.GetUserUnits(parameter.UnitType));
        }
    }
}
