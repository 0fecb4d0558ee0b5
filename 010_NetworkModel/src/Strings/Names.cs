/*
 * Supplies fixed strings for the model assembly file name and namespace, plus the running
 * application's startup directory, read from Windows Forms on each access.
 */
using System;
using System.Windows.Forms;
using Ixbeza.IEC61131.NetworkModel;

namespace Ixbeza.IEC61131.NetworkModel.Strings
{
	public static class Names
	{
		public static String AssemblyName
		{
			get
			{
				return "NetworkModel.dll";
			}
		}

		public static string ApplicationStartupPath
		{
			get
			{
				return Application.StartupPath;
			}
		}

		public static string NetworkModelNamespace
		{
			get
			{
				return "Ixbeza.IEC61131.NetworkModel";
			}
		}
	}
}
