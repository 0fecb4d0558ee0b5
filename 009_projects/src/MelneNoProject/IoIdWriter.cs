using System;
using System.Xml;

namespace Ixbeza.IEC61131.MelneNoProject
 {
    /// <summary>
    /// Write the unique discovery IDs of the controller discovery file into a IEC 61131 project IO file.
    /// </summary>
    /// <exception cref="ArgumentNullException">One of the given param values is null</exception>
    /// <exception cref="ArgumentException">The given file name is empty</exception>
public class IoIdWriter : IIoIdWriter
{
    private XmlDocument discoDocument_;

    /// <summary>
    /// <see cref="IoIdWriter"/>
    /// </summary>
    /// <param name="discoFileName">Name and path of the controller discovery file</param>
    public IoIdWriter(string discoFileName)
    {
        if (discoFileName == null)
            throw new ArgumentNullException();

        if (discoFileName.Length <= 0)
            throw new ArgumentException();

        LoadDocument(discoFileName.Trim());
    }


    private void LoadDocument(string discoFileName)
    {
        try
        {
            // The document will be created within the assembly
            // parsing the XML format of the discovery file.
            // The path and name of the XML file is passed by the caller.
            discoDocument_ = new XmlDocument();
            // With no resolver, external DTDs and entities named in the disco file are not fetched
            // during loading.
            discoDocument_.XmlResolver = null;
            discoDocument_.Load(discoFileName);
        }
        catch
        {
            // A file that fails to load leaves the document null, so every later WriteDiscoIds
            // call returns without changes instead of throwing.
            discoDocument_ = null;
        }
    }

    /// <summary>
    /// Write all relevant discovery IDs from the controller disco file into the given XML document.
    /// </summary>
    /// <exception cref="ArgumentNullException">No XML document instance passed</exception>
    /// <param name="ioDocument">The XmlDocument that contains the IO of the active IEC 61131 project</param>
    public void WriteDiscoIds(XmlDocument ioDocument)
    {
        if (discoDocument_ == null)
            return;

        XmlNode node1 = ioDocument.SelectSingleNode("descendant::ioManager");
        // Only a project that already holds an ioManager gets the replacement; otherwise the
        // document stays unchanged.
        if (node1 != null)
        {
            // Delete an existent IoManager node with with it's child nodes
            XmlNode node2 = node1.ParentNode;
            // Get a reference to the new io manager node from the disco document
            XmlNode discoNode = discoDocument_.SelectSingleNode("descendant::ioManager");
            // Returning before the removal keeps the project's existing ioManager when the disco
            // file has none.
            if (discoNode == null)
                return;
            node1.ParentNode.RemoveChild(node1);

            // Import the new node into the IO document
            node1 = ioDocument.ImportNode(discoNode, true);

            // The new node goes under the first io element in document order, found afresh after
            // the removal.
            node2 = ioDocument.SelectSingleNode("descendant::io");
            if (node2.FirstChild != null)
            {
                // Insert the new IoManager node after the version node or at the beginning
                XmlNode verNode = node2.SelectSingleNode("descendant::version");
                if (verNode != null)
                    node2.InsertAfter(node1, verNode);
                else
                    node2.InsertBefore(node1, node2.FirstChild);
            }
            else
                node2.AppendChild(node1);
        }
    }
}
}
