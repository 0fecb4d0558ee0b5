/*
 * Defines the internal toolbar command ID used for the configuration tool.
 */
namespace GalroDex
{
    //
    // Toolbar command IDs.
    //--------------------------------------------------------------------------
    public static class ToolbarCommandIds
    {
        internal const int ConfigTool = 11;
    }
}
