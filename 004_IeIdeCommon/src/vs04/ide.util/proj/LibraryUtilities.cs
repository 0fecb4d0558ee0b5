using System;
using System.IO;

namespace Ixbeza.IEC61131.IdeUtil
{
    public static class LibraryUtilities
    {
        public static string GetHighestVersionPathInProject(string projectPath)
        {
            int libraryPathIndex, libraryVersionIndex;
            string libPath, highestVersion;
            char[] delimiter;
            string[] lineElements;
            string line, filePath;

            try
            {
                libraryPathIndex = 1;
                libraryVersionIndex = 2;
                libPath = "";
                highestVersion = "";
                delimiter = new char[] { ';' };

                filePath = projectPath + @"\" + IdeConstants.File.Project.AtLibraryLst;
                StreamReader reader = new StreamReader(filePath);

                while ((line = reader.ReadLine()) != null)
                {
                    if (line.Contains(IdeConstants.File.PlcOpenPlusXml.GeneralName))
                    {
                        lineElements = line.Split(delimiter);
                        if (highestVersion.CompareTo(lineElements[libraryVersionIndex].ToString()) < 0)
                        {
                            highestVersion = lineElements[libraryVersionIndex];
                            libPath = lineElements[libraryPathIndex];
                        }
                    }

                }

                reader.Close();

                return libPath;
            }
            catch
            {
                return "";
            }
        }
    }
}
