using Ixbeza.IEC61131.IdeUtil;

namespace GalroDex
{
    /// <summary>
    /// The texts that the add-in shows or passes on.
    /// </summary>
    public static class ProjectManagerText
    {
        #region Toolbar
        /// <summary>Name of the configuration tool toolbar.</summary>
        public const string CTButtonDisplayName = "Configuration Tool";

        /// <summary>Tooltip of the configuration tool button.</summary>
        public const string CTButtonToolTip = "Open the Configuration Tool";

        /// <summary>Caption of the configuration tool's start errors.</summary>
        public const string ConfigurationError = "Configuration Error";

        /// <summary>The resource uses the simulator.</summary>
        public const string SimulatorProcessorType = "The Configuration Tool cannot configure a resource whose processor type is the simulator.";

        /// <summary>Label before the unknown processor type.</summary>
        public const string UnknownProcessor = "Processor type: ";

        /// <summary>The processor type has no default configuration set.</summary>
        public const string UnknownProcessorTypeMessage = "The Configuration Tool does not know the processor type of the resource.";

        /// <summary>Command line switch of the Express edition.</summary>
        public const string SwitchExpress = "/express";
        #endregion

        #region Project open
        /// <summary>The configuration files could not be loaded.</summary>
        public const string InvalidProject = "The configuration files of the project are invalid. The Configuration Tool cannot attach to this project.";

        /// <summary>Caption of InvalidProject.</summary>
        public const string InvalidProjectCaption = "Invalid Project";

        /// <summary>The data area was moved into the controller's limits.</summary>
        public const string MemoryUpgrade = "The data area of the resource was outside the controller's limits and has been updated.";

        /// <summary>Caption of MemoryUpgrade.</summary>
        public const string ProjectUpgradeCaption = "Project Upgrade";
        #endregion

        #region Download checks
        /// <summary>Label of the controller's library version.</summary>
        public const string ControllerVersion = "Controller version";

        /// <summary>Label of the project's library version.</summary>
        public const string ProjectVersion = "Project version";

        /// <summary>Caption of a refused download.</summary>
        public const string DownloadFailed = "Download Failed";

        /// <summary>The controller model differs from the resource's processor type.</summary>
        public const string ControllerModelMismatch = "The controller model does not match the processor type of the resource, or the controller cannot be reached. The download is cancelled.";

        /// <summary>Library major versions differ.</summary>
        public const string FbLibControllerMajorMismatch = "The function block library of the project does not match the library of the controller. The download is cancelled.";

        /// <summary>The controller's library is newer.</summary>
        public const string FbLibControllerMinorNewer = "The function block library of the controller is newer than the library of the project. Continue the download?";

        /// <summary>The controller's library is older.</summary>
        public const string FbLibControllerMinorOlder = "The function block library of the controller is older than the library of the project. Continue the download?";

        /// <summary>Caption of the library checks.</summary>
        public const string FbLibControllerMismatchCaption = "Function Block Library Mismatch";

        /// <summary>The controller firmware is older than the configuration.</summary>
        public const string FirmwareVersionTooLow = "The controller firmware is older than the hardware configuration requires. Update the controller firmware.";

        /// <summary>Label of the controller firmware version.</summary>
        public const string ControllerFirmwareVersion = "Controller firmware version: ";

        /// <summary>Label of the hardware configuration version.</summary>
        public const string HardwareConfigurationVersion = "Hardware configuration version: ";

        /// <summary>The controller firmware version could not be read.</summary>
        public const string UnableToVerifyFirmwareVersion = "The controller firmware version could not be verified. Check the connection to the controller.";
        #endregion

        #region Tasks
        /// <summary>Caption of a refused or failed change.</summary>
        public const string ErrorChange = "Change Error";

        /// <summary>PLC and processor type could not be set from the configuration files.</summary>
        public const string UpdateHardwareFailed = "The PLC type and processor type could not be updated from the configuration files.";

        /// <summary>The background task option, named as taskdata.xml readers and 002 name it.</summary>
        public static readonly string TaskOptionBackground = IdeConstants.BackgroundTask;

        /// <summary>The option to move devices to a new task.</summary>
        public const string TaskOptionNew = "<New Task>";

        /// <summary>The task type is not valid for this edition.</summary>
        public const string InvalidTaskType = "This task type is not valid for this edition.";

        /// <summary>Devices use the deleted task; {0} is the task name.</summary>
        public const string ReassignIoFormat = "Devices are assigned to the task '{0}'. Choose the tasks they move to.";

        /// <summary>Caption of a failed task insert.</summary>
        public const string ErrorInsert = "Error Inserting Task";
        #endregion
    }
}
