using System;
using System.Collections.Generic;

namespace Ixbeza.IEC61131.IdeMotion
{
	/// <summary>
	/// This class does not actually handle any files but it allows other functions to use this class as if it is handling the files on the controller.
	/// </summary>
	public class NullConfigFilesManager : ConfigFilesManager
	{
		/// <summary>
		/// Does nothing.
		/// </summary>
		public override void DeleteDisco()
		{
		}

		/// <summary>
		/// Does nothing.
		/// </summary>
		public override void DeleteStartup()
		{
		}

		/// <summary>
		/// Does nothing.
		/// </summary>
		public override void CopyDiscoToStartup()
		{
		}

		/// <summary>
		/// Does nothing.
		/// </summary>
		public override void PutXmlFiles(string localLocation, string controllerLocation)
		{
		}

		/// <summary>
		/// Does nothing.
		/// </summary>
		public override void PutDrivePnXmlFiles(string localLocation, string controllerLocation)
		{
		}

		/// <summary>
		/// Does nothing.
		/// </summary>
		public override void GetDrivePnXmlFiles(string localFilePath, string fileName, string controllerLocation)
		{
		}

		/// <summary>
		/// Does nothing.
		/// </summary>
		public override void CleanDrivePnXmlDirectory(string controllerLocation)
		{
		}

		/// <summary>
		/// Does nothing.
		/// </summary>
		public override bool SetupDirectory(string controllerLocation)
		{	
			return true;
		}

		/// <summary>
		/// Does nothing.
		/// </summary>
		public override bool VerifyDirectory(string controllerLocation)
		{
			return true;
		}

		/// <summary>
		/// Gets the parameter values from the XML config file and updates the
		/// parameters of the selected node.
		/// </summary>
		public override void ReadAllXmlParams(List<NetworkModel.DeviceNode> nodes, NetworkModel.DeviceNode selectedNode)
		{
			IEnumerator<NetworkModel.IDeviceInstanceParameter> paramIterator = selectedNode.NonPnIterator();
			while (paramIterator.MoveNext())
			{
				ReadXmlParam(paramIterator.Current, selectedNode);
			}
		}

		/// <summary>
		/// Gets the parameter value from the XML config file and updates the specified
		/// parameter.
		/// </summary>
		public override void ReadXmlParam(NetworkModel.IDeviceInstanceParameter parameter, NetworkModel.DeviceNode node)
		{
			string xPath = parameter.DeviceParameter.XPath;
			System.Xml.XmlDocument doc = new System.Xml.XmlDocument();
			doc.XmlResolver = null;
			string xmlFilePath = configFilesLocation_ + parameter.DeviceParameter.XmlFileName;
			if (System.IO.File.Exists(xmlFilePath))
			{
				doc.Load(xmlFilePath);
				if (parameter.DeviceParameter.XPath.Contains(XPathSubstitutions.NodeNumber))
				{
					xPath = parameter.DeviceParameter.XPath.Replace(XPathSubstitutions.NodeNumber, node.GetInstanceParameterAsString(NetworkModel.ParameterNumbers.NodeNumber));
				}
				parameter.SetValue(doc.SelectSingleNode(xPath).InnerText);
			}
		}

	}
}
