using Ixbeza.IEC61131.IdeUtil;
using Ixbeza.IEC61131.NetworkModel;

namespace Ixbeza.IEC61131.MelneNoProject
{
    /// <summary>
    /// Interface for saving configuration files.
    /// </summary>
    public interface IConfigFileWriter
    {
        void SaveDocument(DeviceNode node, string newFileName);
    }

}
