// Stand-in for MULTIPROG's automation interop (ADELib), not MULTIPROG itself.
// The enumerations and structures that the code names, with the code's spellings. Members marked
// "used by the stand-in" are not named by the code; the stand-in and its host pass them.

namespace ADELib
{
    /// <summary>
    /// Access direction of an IO group.
    /// </summary>
    public enum AdeIoGroupAccessType
    {
        /// <summary>Input group (%I addresses).</summary>
        adeIgatInput = 0,

        /// <summary>Output group (%Q addresses).</summary>
        adeIgatOutput = 1
    }

    /// <summary>
    /// Data type of an IO group.
    /// </summary>
    public enum AdeIoGroupDataType
    {
        /// <summary>Byte-organised group.</summary>
        iotype_BYTE = 0
    }

    /// <summary>
    /// Declaration block of a variable.
    /// </summary>
    public enum AdeVariableBlockType
    {
        /// <summary>Global variable (VAR_GLOBAL).</summary>
        VblT_GBVL = 0
    }

    /// <summary>
    /// Kinds of project objects that observers are advised for and notified about.
    /// </summary>
    public enum AdeObjectType
    {
        /// <summary>The project.</summary>
        adeObjectTypeProject = 1,

        /// <summary>A "save all" of the project.</summary>
        adeObjectTypeSaveAll = 2,

        /// <summary>A task.</summary>
        adeObjectTypeTask = 3,

        /// <summary>An input IO group.</summary>
        adeObjectTypeIoGroupInput = 4,

        /// <summary>An output IO group.</summary>
        adeObjectTypeIoGroupOutput = 5,

        /// <summary>A variable group.</summary>
        adeObjectTypeVariableGroup = 6,

        /// <summary>The contents (variables) of a variable group.</summary>
        adeObjectTypeVariableGroupContent = 7
    }

    /// <summary>
    /// Whether the IDE asks the user before an action.
    /// </summary>
    public enum AdeConfirmRule
    {
        /// <summary>No confirmation (used by the stand-in when it saves).</summary>
        adeConfirmNone = 0,

        /// <summary>Open the project if the user agrees.</summary>
        adeConfirmOpenProjectIfOk = 1
    }

    /// <summary>
    /// How an add-in is connected.
    /// </summary>
    public enum AdeConnectMode
    {
        /// <summary>Connected while the IDE starts (used by the stand-in's host).</summary>
        adeConnectModeStartup = 0
    }

    /// <summary>
    /// Why an add-in is disconnected.
    /// </summary>
    public enum AdeDisconnectMode
    {
        /// <summary>The IDE shuts down (used by the stand-in's host).</summary>
        adeDisconnectModeHostShutdown = 0
    }

    /// <summary>
    /// Direction of a load between IDE and controller.
    /// </summary>
    public enum AdeLoadDirection
    {
        /// <summary>IDE to controller (used by the stand-in).</summary>
        adeLoadDirectionDownload = 0
    }

    /// <summary>
    /// What an upload or download carries.
    /// </summary>
    public enum AdeUpDownloadType
    {
        /// <summary>The whole resource (used by the stand-in).</summary>
        adeUpDownloadTypeAll = 0
    }

    /// <summary>
    /// Application properties.
    /// </summary>
    public enum AdeApplicationProperty
    {
        /// <summary>Whether this is the first running instance of the IDE (bool).</summary>
        AdeApplicationPropertyFirstInstance = 0
    }

    /// <summary>
    /// Menu sets that a command target extends.
    /// </summary>
    public enum AdeMenuSet
    {
        /// <summary>The project explorer's menus.</summary>
        AdeMenuSetExplorer = 1
    }

    /// <summary>
    /// Status of a command, as a command target reports it.
    /// </summary>
    public enum AdeStatus
    {
        /// <summary>The command is not available.</summary>
        AdeStatusUnsupported = 0,

        /// <summary>The command is available.</summary>
        AdeStatusSupported = 1
    }

    /// <summary>
    /// A menu that a framework extension adds.
    /// </summary>
    public struct AdeMenuExtension
    {
    }

    /// <summary>
    /// The bitmaps of a toolbar that a framework extension adds.
    /// </summary>
    public struct AdeToolbarBitmap2
    {
        /// <summary>Handle of the small bitmap.</summary>
        public int BitmapHandle;

        /// <summary>Handle of the large bitmap.</summary>
        public int LargeBitmapHandle;

        /// <summary>The command ids, one per button.</summary>
        public System.Array CommandIDs;
    }

    /// <summary>
    /// A toolbar that a framework extension adds.
    /// </summary>
    public struct AdeToolbarItem
    {
        /// <summary>The command ids, one per button.</summary>
        public System.Array CommandIDs;

        /// <summary>The toolbar's name.</summary>
        public string DisplayName;

        /// <summary>The toolbar's id.</summary>
        public int ToolbarID;
    }
}
