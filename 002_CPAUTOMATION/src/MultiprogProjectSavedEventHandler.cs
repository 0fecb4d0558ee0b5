/*
 * Declares a public parameterless delegate type whose handlers return a bool.
 */
namespace Ixbeza.IEC61131.Automation
{
    public delegate bool MultiprogProjectSavedEventHandler();
}
