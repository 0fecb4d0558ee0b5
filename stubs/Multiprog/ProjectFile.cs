// Stand-in for MULTIPROG's automation interop (ADELib), not MULTIPROG itself.
// Loader and saver of the stand-in's project file. A project is one XML file in its project folder,
// e.g. "Demo/Demo.mwt" (the extension is free; the configuration tool's open dialog asks for .mwt,
// or .mwe with /express):
//
//   <Project>
//     <Libraries>
//       <Library fullName="PLCopen_Motion" path="lib\PLCopen_Motion" />      (path relative to the project folder, or absolute)
//     </Libraries>
//     <Hardware>
//       <Configuration name="Configuration" plcType="MP2300Siec">
//         <Resource name="Resource" processorType="MP2300Siec">
//           <Task name="Task1" type="CYCLIC" />
//           <IoGroup name="iMO1" accessType="adeIgatInput" length="4" driver="..." task="Task1" startAddress="0"
//                    comment="..." dataType="iotype_BYTE" parameter1="0" parameter2="0" parameter3="0" parameter4="0" />
//           <VariableGroup name="MO1">
//             <Variable name="in0" type="BOOL" blockType="VblT_GBVL" comment="" initValue="" address="%IX0.0" retain="false" />
//           </VariableGroup>
//         </Resource>
//       </Configuration>
//     </Hardware>
//   </Project>
//
// Missing attributes read as "" or 0. The file is written through a temporary file beside it, so that
// another process never reads half a file.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Xml;

namespace ADELib
{
    /// <summary>
    /// Reads and writes the stand-in's project file.
    /// </summary>
    internal static class ProjectFile
    {
        #region Reading and Writing

        /// <summary>
        /// Reads the project file into the project's objects (keeping the objects whose names are still there).
        /// </summary>
        /// <param name="project">The project.</param>
        internal static void Read(Project project)
        {
            XmlDocument document = new XmlDocument();
            document.XmlResolver = null;
            using (FileStream stream = new FileStream(project.FileName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite | FileShare.Delete))
            {
                document.Load(stream);
            }

            XmlElement root = document.DocumentElement;
            if (root == null || root.Name != "Project")
            {
                throw new XmlException("'" + project.FileName + "' is not a project file: its root element is not <Project>.");
            }

            project.LibrariesItem.Items.Merge(Children(Child(root, "Libraries"), "Library"), "fullName", () => new Library(project));
            Configurations configurations = project.HardwareItem.Configurations;
            configurations.Items.Merge(Children(Child(root, "Hardware"), "Configuration"), "name", () => new Configuration(configurations));
        }

        /// <summary>
        /// Writes the project's objects to the project file.
        /// </summary>
        /// <param name="project">The project.</param>
        internal static void Write(Project project)
        {
            XmlDocument document = new XmlDocument();
            XmlElement root = document.CreateElement("Project");
            document.AppendChild(root);
            project.LibrariesItem.Items.Write(Append(root, "Libraries"));
            project.HardwareItem.Configurations.Items.Write(Append(root, "Hardware"));

            string temporary = project.FileName + ".tmp";
            XmlWriterSettings settings = new XmlWriterSettings();
            settings.Indent = true;
            settings.Encoding = new UTF8Encoding(false);
            using (XmlWriter writer = XmlWriter.Create(temporary, settings))
            {
                document.Save(writer);
            }

            if (File.Exists(project.FileName))
            {
                File.Replace(temporary, project.FileName, null);
            }
            else
            {
                File.Move(temporary, project.FileName);
            }
        }

        #endregion

        #region Element Helpers

        /// <summary>
        /// The first child element with a name, or null.
        /// </summary>
        internal static XmlElement Child(XmlElement parent, string name)
        {
            return parent == null ? null : parent[name];
        }

        /// <summary>
        /// The child elements with a name (none when the parent is null).
        /// </summary>
        internal static IEnumerable<XmlElement> Children(XmlElement parent, string name)
        {
            List<XmlElement> children = new List<XmlElement>();
            if (parent != null)
            {
                foreach (XmlNode node in parent.ChildNodes)
                {
                    XmlElement element = node as XmlElement;
                    if (element != null && element.Name == name)
                    {
                        children.Add(element);
                    }
                }
            }

            return children;
        }

        /// <summary>
        /// Appends a new child element.
        /// </summary>
        internal static XmlElement Append(XmlElement parent, string name)
        {
            XmlElement element = parent.OwnerDocument.CreateElement(name);
            parent.AppendChild(element);
            return element;
        }

        /// <summary>
        /// An attribute's text, or "".
        /// </summary>
        internal static string Text(XmlElement element, string name)
        {
            return element.GetAttribute(name);
        }

        /// <summary>
        /// An attribute's whole number, or 0.
        /// </summary>
        internal static int Number(XmlElement element, string name)
        {
            int value;
            return int.TryParse(element.GetAttribute(name), out value) ? value : 0;
        }

        /// <summary>
        /// An attribute's enumeration member (by name or number), or the enumeration's 0.
        /// </summary>
        internal static TEnum Enum<TEnum>(XmlElement element, string name) where TEnum : struct
        {
            TEnum value;
            return System.Enum.TryParse(element.GetAttribute(name), out value) ? value : default(TEnum);
        }

        #endregion
    }
}
