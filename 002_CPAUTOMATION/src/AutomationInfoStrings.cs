namespace Ixbeza.IEC61131.Automation
{
    /// <summary>
    /// Fixed texts that the automation layer writes into MULTIPROG (comments and group-name suffixes)
    /// or compares with the network model.
    /// </summary>
    internal static class AutomationInfoStrings
    {
        /// <summary>
        /// EtherNet/IP input assembly type, as the network model names it.
        /// </summary>
        internal const string Input = "Input";

        /// <summary>
        /// EtherNet/IP output assembly type, as the network model names it.
        /// </summary>
        internal const string Output = "Output";

        /// <summary>
        /// Start of the status variable's comment, followed by the device name.
        /// </summary>
        internal const string StatusVariableModificationsMessage = "Do not modify. Status of device ";

        /// <summary>
        /// Middle of the status variable's comment, followed by the IO group name.
        /// </summary>
        internal const string StatusVariableDescription = "in IO group ";

        /// <summary>
        /// Suffix of a module's variable group name.
        /// </summary>
        internal const string ModifyVariableNamesMessage = " (variable names may be changed)";

        /// <summary>
        /// Suffix of a network device's variable group name.
        /// </summary>
        internal const string NoVariableGroupModificationsMessages = "(do not modify)";
    }
}
