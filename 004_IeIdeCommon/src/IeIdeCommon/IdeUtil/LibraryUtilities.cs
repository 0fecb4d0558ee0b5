/*
 * Finds the library path with the highest version in a project's library list file.
 */
using System;
using System.IO;

namespace Ixbeza.IEC61131.IdeUtil
{
    public static class LibraryUtilities
    {
        /// <summary>
        /// Reads each line containing GeneralName, split on ';' with field 1 as the path and field
        /// 2 as the version, and keeps the path of the highest version. Any failure, such as a
        /// missing file or a line with too few fields, returns "", as does a file with no matching
        /// line.
        /// </summary>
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
                // Starting from "" makes the first matching line win. "" compared with "1.2"
                // compares "" with "1" as strings, which is negative.
                highestVersion = "";
                delimiter = new char[] { ';' };

                filePath = projectPath + @"\" + IdeConstants.File.Project.AtLibraryLst;
                StreamReader reader = new StreamReader(filePath);

                while ((line = reader.ReadLine()) != null)
                {
                    if (line.Contains(IdeConstants.File.PlcOpenPlusXml.GeneralName))
                    {
                        lineElements = line.Split(delimiter);
                        if (CompareVersions(highestVersion, lineElements[libraryVersionIndex].ToString()) < 0)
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

        /// <summary>
        /// Compares dot-separated parts in turn, numerically when both parse as integers and as
        /// strings otherwise. "1.10" beats "1.9" because 10 &gt; 9. When all shared parts are
        /// equal, the one with more parts is higher, so "1.2" &lt; "1.2.1".
        /// </summary>
        private static int CompareVersions(string left, string right)
        {
            string[] leftParts = left.Split('.');
            string[] rightParts = right.Split('.');
            int count = Math.Min(leftParts.Length, rightParts.Length);
            for (int i = 0; i < count; i++)
            {
                int leftNumber, rightNumber, result;
                if (int.TryParse(leftParts[i], out leftNumber) && int.TryParse(rightParts[i], out rightNumber))
                    result = leftNumber.CompareTo(rightNumber);
                else
                    result = leftParts[i].CompareTo(rightParts[i]);
                if (result != 0)
                    return result;
            }
            return leftParts.Length.CompareTo(rightParts.Length);
        }
    }
}
