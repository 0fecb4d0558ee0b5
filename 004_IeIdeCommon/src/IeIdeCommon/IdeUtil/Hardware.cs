/*
 * Static helpers for controller hardware configuration. They compare the firmware model in the
 * controller's online hardware XML with the resource's processor type, and read the model from the
 * offline hardware file. They copy reference processor files into a resource directory. They also
 * check the retain and non-retain data areas in the resource's data area file against a
 * per-processor limits file, both parsed by GetDataAreaSettings.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;

namespace Ixbeza.IEC61131.IdeUtil
{
    public static class HardwareUtilities
    {
        public static XmlDocument GetDiscoHardwareXmlDocument(ADELib.Application application, ADELib.Resource resource)
        {
            return XmlUtilities.GetOnlineXmlDocument(application, resource, Locations.Controller.DiscoHardwareXml);
        }

        /// <summary>
        /// Returns false only when the online document loads and its firmware model equals
        /// resource.ProcessorType. A null document or any other model counts as a mismatch.
        /// Exceptions are rethrown.
        /// </summary>
        public static bool ControllerModelMismatch(ADELib.Application application, ADELib.Resource resource)
        {
            bool mismatch = true;
            try
            {
                XmlDocument xmlDocument = GetDiscoHardwareXmlDocument(application, resource);
                if (xmlDocument != null)
                {
                    string firmwareModel = GetControllerFirmwareModel(xmlDocument.SelectSingleNode("descendant::controller/firmware"));
                    if (firmwareModel == resource.ProcessorType)
                    {
                        mismatch = false;
                    }
                }
            }
            catch (Exception e)
            {
                throw e;
            }

            return mismatch;
        }

        public static string GetControllerFirmwareModel(string directory)
        {
            XmlDocument xmlDocument = XmlUtilities.GetOfflineXmlDocument(directory, ConfigFilesConstants.HardwareXml);
            XmlNode firmware = xmlDocument.SelectSingleNode("descendant::controller/firmware");
            return GetControllerFirmwareModel(firmware);
        }

        /// <summary>
        /// Firmware older than VersionNumbers.Firmware.XmlVersionTagSupported is reported as
        /// MP2300S, whatever its model tag says. Newer firmware returns the trimmed model text. The
        /// node must have a "version" child, and a "model" child when new enough.
        /// </summary>
        public static string GetControllerFirmwareModel(XmlNode firmwareNode)
        {
            ProductVersion saved = new ProductVersion(firmwareNode.SelectSingleNode("version").InnerText);
            ProductVersion minVersion = new ProductVersion(VersionNumbers.Firmware.XmlVersionTagSupported);
            if (saved.CompareTo(minVersion) < 0)
            {
                return ProjectOptionTypes.Processor.MP2300S;
            }
            return firmwareNode.SelectSingleNode("model").InnerText.Trim();
        }

        /// <summary>
        /// For each of the two processor files, copies {application
        /// path}\PLC\{PlcType}\{ProcessorType}\COPY\{file} over the resource's copy. A reference
        /// file that does not exist is skipped without error.
        /// </summary>
        public static void UpdateProcessFiles(ADELib.Resource resource)
        {
            string[] fileNames = new string[] {
                 IdeConstants.File.Processor.DataAreaIni,
                 IdeConstants.File.Processor.AtDollarSet
             };

            for (int i = 0; i < fileNames.Length; i++)
            {
                string path = String.Format(@"{0}\{1}", resource.Path, fileNames[i]);
                string refPath = @"{0}\PLC\{1}\{2}\COPY\{3}";
                // PlcType is read from the configuration two levels up: resource.Parent is the
                // resource collection, and its Parent is the configuration.
                string original = String.Format(refPath, ((ADELib._Application)resource.Application).Path, ((ADELib._Configuration)((ADELib._Resources)resource.Parent).Parent).PlcType, resource.ProcessorType, fileNames[i]);
                if (File.Exists(original))
                {
                    File.Copy(original, path, true);
                }
            }
        }

        /// <summary>
        /// Returns true if either range in the resource's file starts below or ends above the same
        /// range in the reference limits file. For example, a reference retain range of 0..1000
        /// against an actual range of 0..1200 returns true at the end check.
        /// </summary>
        public static bool DataAreaOutOfRange(ADELib.Resource resource)
        {
            
            string actual = @"{0}\" + IdeConstants.File.Processor.DataAreaIni;
            string actualFile = String.Format(actual, resource.Path);

            DataAreaSettings actualRetain = HardwareUtilities.GetDataAreaSettings(actualFile, true, true);
            DataAreaSettings actualNonRetain = HardwareUtilities.GetDataAreaSettings(actualFile, true, false);

            string reference = @"{0}\{1}\" + IdeConstants.File.Processor.LimitsRef;
            string referenceFile = String.Format(reference, ((ADELib._Application)resource.Application).Path, ProjectOptionTypes.Processor.GetProcessorFileDirectory(resource.ProcessorType));

            DataAreaSettings referenceRetain = HardwareUtilities.GetDataAreaSettings(referenceFile, false, true);

            DataAreaSettings referenceNonRetain = HardwareUtilities.GetDataAreaSettings(referenceFile, false, false);

            if (actualRetain.Start < referenceRetain.Start)
            {
                return true;
            }
            if (actualRetain.End > referenceRetain.End)
            {
                return true;
            }

            if (actualNonRetain.Start < referenceNonRetain.Start)
            {
                return true;
            }
            if (actualNonRetain.End > referenceNonRetain.End)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Returns the start and end of the retain or non-retain area from the first matching line.
        /// Both stay -1 if no line matches. isDataAreaIni is only passed through to
        /// DataAreaSettings.
        /// </summary>
        public static DataAreaSettings GetDataAreaSettings(string fullFilePath, bool isDataAreaIni, bool isRetain)
        {
            int start = -1;
            int end = -1;
            char[] spaces = new char[] { '\t', ' ' };

            String memory;

            StreamReader reader = new StreamReader(fullFilePath);

            if(isRetain)
            {
                memory = IdeConstants.File.Processor.Memory.Retain;
            }
            else
            {
                memory = IdeConstants.File.Processor.Memory.NonRetain;
            }
            

            string currentLine;
            while ((currentLine = reader.ReadLine()) != null)
            {
                // Only lines containing the retain marker are split; the first token then decides
                // whether the line is the one being sought.
                if(currentLine.Contains(IdeConstants.File.Processor.Memory.Retain))
                {
                    // Splits on tabs and spaces and drops empty tokens, so runs of whitespace are
                    // allowed. A line "<name> 100 200" yields start 100 and end 200.
                    string[] words = currentLine.Split(spaces);

                    List<string> lineElements = new List<string>();
                    for(int i=0; i<words.Length; i++)
                    {
                        if (words[i].Length > 0)
                        {
                            lineElements.Add(words[i]);
                        }
                    }
                    
                    if (lineElements[0] == memory)
                    {
                        start = Convert.ToInt32(lineElements[1]);
                        end = Convert.ToInt32(lineElements[2]);
                        break;
                    }
                }
            }
            reader.Close();
            return new DataAreaSettings(start, end, isDataAreaIni);
        }
    }
}
