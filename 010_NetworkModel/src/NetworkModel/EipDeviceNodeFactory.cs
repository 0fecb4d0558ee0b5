using System.Net;
using System.Windows.Forms;
using Ixbeza.IEC61131.RemoteProject;
using Ixbeza.IEC61131.IdeUtil;

namespace Ixbeza.IEC61131.NetworkModel
{
    public class EipDeviceNodeFactory
    {
        private IPart genericEipPart_;
        private DeviceNodeFactory deviceNodeFactory_;
        private int eipNodeId_ = -1;

        /// <summary>
        /// Initializes a new instance of the <see cref="EipDeviceNodeFactory"/> class.
        /// </summary>
        /// <param name="deviceFactory">The device factory.</param>
        /// <param name="eipPart">The eip part.</param>
        /// <param name="eipNodeId">The eip node id.</param>
        public EipDeviceNodeFactory(DeviceNodeFactory deviceFactory, IPart eipPart, int eipNodeId)
        {
            deviceNodeFactory_ = deviceFactory;
            genericEipPart_ = eipPart;
            eipNodeId_ = eipNodeId;
        }        

        /// <summary>
        /// Gets the eip node.
        /// </summary>
        /// <param name="address">The address.</param>
        /// <param name="statusVariable">The status variable.</param>
        /// <param name="name">The name.</param>
        /// <param name="comment">The comment.</param>
        /// <param name="ioGroup">The io group.</param>
        /// <param name="parent">The parent.</param>
        /// <returns></returns>
        public DeviceNode GetEipNode(IPAddress address, string statusVariable, string name, string comment, string ioGroup, DeviceNode parent)
        {            
            DeviceNode node = deviceNodeFactory_.CreateDeviceNode(eipNodeId_, genericEipPart_, name, false, false, "EtherNetIP", true, parent.ControllerUtilities, 0);
            return GetEipNode(node, node.ControllerUtilities.IdManager.GetNextId(), address, statusVariable, comment, ioGroup);
        }    
            
        /// <summary>
        /// Gets the eip node.
        /// </summary>
        /// <param name="node">The node.</param>
        /// <param name="address">The address.</param>
        /// <param name="statusVariable">The status variable.</param>
        /// <param name="name">The name.</param>
        /// <param name="comment">The comment.</param>
        /// <param name="ioGroup">The io group.</param>
        /// <returns></returns>
        public DeviceNode GetEipNode(DeviceNode node, IPAddress address, string statusVariable, string name, string comment, string ioGroup)
        {            
            node.Name = name;
            return GetEipNode(node, node.ControllerUtilities.IdManager.GetNextId(), address, statusVariable, comment, ioGroup);
        }

        /// <summary>
        /// Gets the eip node.
        /// </summary>
        /// <param name="id">The id.</param>
        /// <param name="address">The address.</param>
        /// <param name="statusVariable">The status variable.</param>
        /// <param name="name">The name.</param>
        /// <param name="comment">The comment.</param>
        /// <param name="ioGroup">The io group.</param>
        /// <param name="parent">The parent.</param>
        /// <returns></returns>
        public DeviceNode GetEipNode(ushort id, IPAddress address, string statusVariable, string name, string comment, string ioGroup, DeviceNode parent)
        {
            DeviceNode node = deviceNodeFactory_.CreateDeviceNode(eipNodeId_, genericEipPart_, name, false, false, "EtherNetIP", true, parent.ControllerUtilities, 0);
            return GetEipNode(node, id, address, statusVariable, comment, ioGroup);
        }

        private DeviceNode GetEipNode(DeviceNode node, ushort id, IPAddress address, string statusVariable, string comment, string ioGroup)
        {
            if (node != null)
            {
                DeviceNetworkIo networkIo = new DeviceNetworkIo();
                networkIo.Id = id;
                networkIo.IpAddress = address;
                networkIo.StatusVariable = statusVariable;
                networkIo.Comment = comment;
                node.Io.NetworkIo = networkIo;
                node.Io.EipIoGroup = ioGroup;
                ((EipNodeType)node.NodeType).Id = id;
            }
            return node;
        }
    }
}
