/*
 * Answers every availability query with a PropertyAvailability built from true, true and the
 * queried parameter itself.
 */
namespace Ixbeza.IEC61131.NetworkModel {
    internal class PropertyFilter : IPropertyFilterComponent {
        public PropertyAvailability GetPropertyAvailbility(IDeviceInstanceParameter property) {
            return new PropertyAvailability(true, true, property);
        }
    }
}
