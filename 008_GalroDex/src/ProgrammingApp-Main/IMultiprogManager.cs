/*
 * Declares a contract that returns a list of strings and takes and releases a reference for a
 * task, plus an event-handler delegate.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using ADELib;
using System.Net.Sockets;

namespace GalroDex
{
    public interface IMultiprogManager
    {	
	    List<string> GetList();

	    void GetReference(Task task);
	    void ReleaseReference();
    }

    /// <summary>
    /// Internal, so only this assembly can declare handlers of this type.
    /// </summary>
    internal delegate void NewTasksEventHandler(object sender, NewTasksEventArgs e);
}
