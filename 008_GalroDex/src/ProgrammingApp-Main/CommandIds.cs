namespace GalroDex
{
    //
    // Command IDs of the add-in's framework extension.
    //--------------------------------------------------------------------------
    public enum CommandIds
    {
        OpenConfigurationTool = ToolbarCommandIds.ConfigTool
    }

    //
    // Toolbar IDs of the add-in's framework extension.
    //--------------------------------------------------------------------------
    public enum Toolbars
    {
        ConfigurationToolToolbar = 1
    }
}
