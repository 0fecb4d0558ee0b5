/*
 * Base for the XML configuration readers and writers. The constructor runs LoadFile before
 * LoadDirectory: LoadFile either loads the named file or, when create is true, deletes any
 * existing file and leaves an empty document for a subclass to fill, and LoadDirectory then
 * rejects names whose folder does not exist.
 */
using Ixbeza.IEC61131.IdeUtil;
using System;
using System.Xml;
using System.IO;

namespace Ixbeza.IEC61131.MelneNoProject
{
    public abstract class ConfigFileAccessor
    {
        protected string fileName_;
        protected string directory_;
        protected XmlDocument xmlDocument_;
        protected ProductVersion version_;

        public string ProjectFileName
        {
            get { return fileName_; }
        }

        public ConfigFileAccessor(string fileName, bool create)
        {
            LoadFile(fileName, create);
            LoadDirectory(fileName);
        }

        protected void LoadFile(string fileName, bool create)
        {
            if (fileName == null)
            {
                throw new ArgumentNullException();
            }
            else
            {
                // Surrounding whitespace is dropped, so a name of only spaces fails the length
                // test below and throws ArgumentException.
                fileName = fileName.Trim();
                if (fileName.Length <= 0)
                {
                    throw new ArgumentException();
                }
                fileName_ = fileName;
                xmlDocument_ = new XmlDocument();
                if (create)
                {
                    if (File.Exists(fileName))
                    {
                        File.Delete(fileName);
                    }
                }
                else
                {
                    try
                    {
                        // Any load failure, whether a missing file or malformed XML, is reported
                        // as the same ArgumentException.
                        xmlDocument_.Load(fileName);
                    }
                    catch
                    {
                        throw new ArgumentException("Invalid File Name.");
                    }
                }
            }
        }

        protected void LoadDirectory(string fileName)
        {
            try
            {
                directory_ = fileName.Substring(0, fileName.LastIndexOf(@"\") + 1);
                if (!Directory.Exists(directory_))
                {
                    throw new ArgumentException("Invalid Path.");
                }
            }
            catch
            {
                throw new ArgumentException("Invalid Path.");
            }
        }
    }
}
