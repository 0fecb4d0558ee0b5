using System.Xml;

namespace Ixbeza.IEC61131.MelneNoProject
{
/// <summary>
/// Interface for all classes that write unique IO ids 
/// into an IEC 61131 project.
/// </summary>
public interface IIoIdWriter
{
    /// <summary>
    /// Write all relevant discovery IDs from the controller disco file into the IEC61131 project IO file
    /// </summary>
    /// <param name="ioDocument">The XmlDocument that contains the IO of the active IEC 61131 project.</param>
    void WriteDiscoIds(XmlDocument ioDocument);
}
}
