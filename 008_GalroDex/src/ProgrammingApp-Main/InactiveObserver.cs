using System.Collections.Generic;
using DevStudio.TreeProject.NodeType;
using System.Windows.Forms;
using ADELib;
using System.Net.Sockets;
using DevStudio.Utilities;
using DevStudio.Options.PersistedData;

namespace GalroDex
{
    public interface IMultiprogManager
    {	
	    List<string> GetList();

	    void GetReference(Task task);
	    void ReleaseReference();
    }

    internal delegate void NewTasksEventHandler(object sender, NewTasksEventArgs e);
}
