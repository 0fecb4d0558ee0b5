namespace Ixbeza.IEC61131.NetworkModel
{
    /// <summary>
    /// Texts of the network model: the EtherNet/IP assembly types as the config files name them,
    /// and the display and error texts.
    /// </summary>
    internal static class NetworkModelStrings
    {
        /// <summary>Input assembly type, as 009 reads and writes it.</summary>
        internal const string Input = "Input";

        /// <summary>Output assembly type, as 009 reads and writes it.</summary>
        internal const string Output = "Output";

        /// <summary>Configuration assembly type, as 009 reads and writes it.</summary>
        internal const string Config = "Config";

        /// <summary>Text of an alarm without a number.</summary>
        internal const string Unknown = "Unknown";

        /// <summary>Text of an alarm number that the alarm list lacks.</summary>
        internal const string UnknownAlarm = "Unknown alarm";

        /// <summary>Text of a digit value that none of its choices has; {0} is the value.</summary>
        internal const string UnknownChoiceValue = "Unknown value {0}";

        /// <summary>Text of a digit value of a reserved digit; {0} is the value.</summary>
        internal const string ReservedDoNotChange = "{0} (reserved, do not change)";

        /// <summary>Error text: the part number is null.</summary>
        internal const string NullPartNumberError = "partNumber";

        /// <summary>Error text: the part number is empty.</summary>
        internal const string EmptyPartNumberError = "The part number is empty.";
    }
}
