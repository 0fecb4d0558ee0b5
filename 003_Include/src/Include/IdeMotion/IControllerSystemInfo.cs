using System;

namespace Ixbeza.IEC61131.IdeMotion
{
    /// <summary>
    /// Provides system information about the controller that the IDEMotion is currently
    /// connected to.
    /// </summary>
    public interface IControllerSystemInfo
    {
        /// <summary>
        /// Gets the current Date and Time of the Controller
        /// </summary>
        DateTime ControllerDateTime { get; }

        /// <summary>
        /// Gets the firmware version of the controller.
        /// This allows the user to know what firmware features may be available.
        /// </summary>
        string FirmwareVersion { get; }

        /// <summary>
        /// The Percentage of the RAM disk that is available for the user.
        /// </summary>
        int RamPercentFree { get; }

        /// <summary>
        /// The Percentage of the RAM disk that is used by the user(files only).
        /// The full capability of the RAM disk is not available to the user.
        /// </summary>
        int RamPercentUsed { get; }

        /// <summary>
        /// The Percent of the Flash disk that is available for the user.
        /// </summary>
        int FlashPercentFree { get; }

        /// <summary>
        /// The Percent of the Flash disk that is used by the user(files only).
        /// The full capability of the Flash disk is not available to the user.
        /// </summary>
        int FlashPercentUsed { get; }

        /// <summary>
        /// The number of available bytes on the RAM disk.
        /// </summary>
        ulong RamBytesFree { get; }

        /// <summary>
        /// The number of bytes used by the user on the RAM disk(files only).
        /// The full capabilty of the RAM disk is not available to the user.
        /// </summary>
        ulong RamBytesUsed { get; }

        /// <summary>
        /// The number of available bytes on the flash disk
        /// </summary>
        ulong FlashBytesFree { get; }

        /// <summary>
        /// The number of bytes used by the user on the flash disk(files only)
        /// The full capability of the Flash disk is not avaialble to the user
        /// </summary>
        ulong FlashBytesUsed { get; }

        /// <summary>
        /// The version of the MPiE100 Library
        /// </summary>
        string LibraryVersion { get; }
    }
}
