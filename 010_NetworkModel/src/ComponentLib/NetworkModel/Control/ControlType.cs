/*
 * Enumerates kinds of control, with NotSpecified for when none is given.
 */
namespace Ixbeza.IEC61131.NetworkModel {
    public enum ControlType {
        ComboBox,
        Form,
        Textbox,
        IpAddressUserControl,
        NotSpecified
    };
}
