/*
 * Declares an internal parameterless delegate returning bool; MultiprogSaveObserver.ProjectSaved
 * uses it.
 */
namespace Ixbeza.IEC61131.Automation
{
    internal delegate bool ProjectSavedEventHandler();
}
