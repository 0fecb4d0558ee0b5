namespace Ixbeza.IEC61131.MelneNoProject
{
    /// <summary>
    /// Return values for InitializeResources
    /// </summary>
    public enum ResourceLoad
    {
        AutoDiscovered,         // Resource was created automatically
        SendOffline,            // Resource was created offline
        Offline,                // Resource exists and is offline
        SavedOnline,            // Resource exists and was previously online
        SavedOnlineOrOffline,   // Resource exists, and was online, but we're using offline IO mapping
        OfflineHardwareMissing, // Resource was determined to be offline, but a hardware file doesn't exist
        New,                    // Resource was created fresh
        Cancel,                 // User canceled
        Aborted,                // auto discover and auto download was aborted due to configuration files missing when a
                                // connection was established.
        RESTORE_ALL,            // Configuration files are restored from the defaults
    }
}
