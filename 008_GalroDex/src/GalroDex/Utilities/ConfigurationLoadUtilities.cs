using System;
using System.IO;
using System.Text;
using System.Windows.Forms;
using System.Diagnostics.CodeAnalysis;

using ADELib;

using Ixbeza.IEC61131.IdeUtil;
using Ixbeza.IEC61131.RemoteProject;

namespace GalroDex
{
    [SuppressMessage("Microsoft.StyleCop.CSharp.MaintainabilityRules", "SA1402:FileMayOnlyContainASingleClass", Justification = "Related stuff")]
    [SuppressMessage("Microsoft.Maintainability", "CA1501:AvoidExcessiveInheritance", Justification = "Generated code")]
    internal static class ConfigurationLoadUtilities
    {
        #region Private Members
        private const string plcSim_ = "PLC_Simulator";
        private const string configFiles_ = "ConfigFiles";
        private const string defaultConfigSets_ = "DefaultConfigSets";
        private const string default_ = "Default";
        private const string slash_ = "\\";
        #endregion
        #region Public Members

        /// <summary>
        /// Returns all the config files for the project.
        /// </summary>
        /// <param name="application">Solution Explorer application to get the info from.</param>
        /// <returns>The Config Files info.</returns>
        public static ConfigInfo GetConfigInfo(ADELib.Application application)
        {
            //Get Project
            string projectPath = application.ActiveProject.FullName;

            //Get Configuration
            System.Collections.IEnumerator eNumConfig = application.ActiveProject.Hardware.Configurations.GetEnumerator();
            // Only the first configuration is read, so the code relies on the project having at
            // least one.
            eNumConfig.MoveNext();

            string configurationName = ((Configuration)eNumConfig.Current).Name;
            string plcType = ((Configuration)eNumConfig.Current).PlcType;

            //Get Resource
            System.Collections.IEnumerator eNumResource = ((Configuration)eNumConfig.Current).Resources.GetEnumerator();
            // Only the first resource of that configuration is used.
            eNumResource.MoveNext();
            string resourceName = ((Resource)eNumResource.Current).Name;

            //Build Config Path
            string configfilesPath = BuildConfigPath(projectPath, configurationName, resourceName);

            // ProcessorType comes from the resource, but plcType comes from the configuration.
            return new ConfigInfo(projectPath, configfilesPath, ((Resource)eNumResource.Current).ProcessorType, plcType);
        }

        /// <summary>
        /// Builds the configuration path for a specific project, configuration and resource.
        /// </summary>
        /// <param name="projectPath">The project path.</param>
        /// <param name="configName">The config name.</param>
        /// <param name="resourceName">The resource name.</param>
        /// <returns>The configuration path.</returns>
        private static string BuildConfigPath(string projectPath, string configName, string resourceName)
        {
            StringBuilder configFilesPath = new StringBuilder();
            configFilesPath.Append(projectPath);
            // Layout is <project>\C\<configuration>\R\<resource>\ConfigFiles. For example, "Proj",
            // "Cfg1" and "Res1" give "Proj\C\Cfg1\R\Res1\ConfigFiles".
            configFilesPath.Append("\\C\\");
            configFilesPath.Append(configName);
            configFilesPath.Append("\\R\\");
            configFilesPath.Append(resourceName);
            configFilesPath.Append("\\");
            configFilesPath.Append(configFiles_);
            return configFilesPath.ToString();
        }

        /// <summary>
        /// Verify if the location contain Config Files.
        /// </summary>
        /// <param name="location">Path to the Config Files</param>
        /// <returns>True if the ConfigFiles directory exists, false otherwise.</returns>
        public static bool HasConfigFiles(string location)
        {
            return Directory.Exists(location);
        }

        /// <summary>
        /// Verify if a specified config file exists.
        /// </summary>
        /// <param name="location">Path to the designated file</param>
        /// <param name="file">The name of the config file.</param>
        /// <returns>True if the file is found, false otherwise.</returns>
        internal static bool HasConfigFile(string location, string file)
        {
            // Plain concatenation, so location is expected to have no trailing separator.
            return File.Exists(location + slash_ + file);
        }

        /// <summary>
        /// Return the names of the xml config files.
        /// </summary>
        /// <returns>A string collection of file names.</returns>
        public static string[] GetDefaultFileList()
        {
            // A new array is built on each call, so callers may change it without affecting later
            // calls.
            return new string[] {
                ConfigFilesConstants.AxisXml
                , ConfigFilesConstants.HardwareXml
                , ConfigFilesConstants.IoXml
                , ConfigFilesConstants.ServoNetXml };
        }

        /// <summary>
        /// Returns the default location of the default.
        /// </summary>
        /// <returns>The program default default location.</returns>
        private static string GetDefaultDefaultFilesPath()
        {
            return GetDefaultFilesPath(default_);
        }

        /// <summary>
        /// Copies the default config file for a PLC into a given location, overwriting any existing file.
        /// </summary>
        /// <param name="location">The destination location.</param>
        /// <param name="processType">The PLC of the processor serie.</param>
        /// <param name="file">The file.</param>
        public static void CopyDefaultConfigFile(string location, string processType, string file)
        {
            // Falls back to the "Default" set when no folder exists for this processor type.
            string defaultFilePath = GetDefaultFilesPath(processType);
            if (!Directory.Exists(defaultFilePath))
            {
                defaultFilePath = GetDefaultDefaultFilesPath();
            }

            // The overwrite flag is true, so an existing file at the destination is replaced.
            File.Copy(defaultFilePath + slash_ + file, location + slash_ + file, true);
        }

        /// <summary>
        /// Copies the default Config Files for a PLC into a given location, overwriting any existing file.
        /// </summary>
        /// <param name="location">The destination location.</param>
        /// <param name="processorType">Type of the processor.</param>
        public static void CopyDefaultConfigFiles(string location, string processorType)
        {
            string defaultPath = GetDefaultFilesPath(processorType);
            if (!Directory.Exists(defaultPath))
            {
                defaultPath = GetDefaultDefaultFilesPath();
            }
            
            // Subfolders are copied too, and existing files are overwritten.
            CopyDirectory(defaultPath, location);
        }

        /// <summary>
        /// Build the path to the folder holding default ConfigFiles.
        /// </summary>
        /// <param name="processorType">The processor type folder</param>
        /// <returns>The path, the defaltk one if processorType does not exists</returns>
        private static string GetDefaultFilesPath(string processorType)
        {
            StringBuilder defaultFilePath = new StringBuilder();
            // Default sets live beside the executable, at
            // <startup>\DefaultConfigSets\<processorType>\ConfigFiles.
            defaultFilePath.Append(System.Windows.Forms.Application.StartupPath);
            defaultFilePath.Append(slash_);
            defaultFilePath.Append(defaultConfigSets_);
            defaultFilePath.Append(slash_);
            defaultFilePath.Append(processorType);
            defaultFilePath.Append(slash_);
            defaultFilePath.Append(configFiles_);
            return defaultFilePath.ToString();
        }

        /// <summary>
        /// Determines whether [is known processor type] [the specified processor type].
        /// </summary>
        /// <param name="processorType">Type of the processor.</param>
        /// <returns>
        ///     <c>true</c> if [is known processor type] [the specified processor type]; otherwise, <c>false</c>.
        /// </returns>
        public static bool IsKnownProcessorType(string processorType)
        {
            // The simulator counts as known even without a default folder. This check must stay
            // before the directory test.
            if (plcSim_.Equals(processorType))
            {
                return true;
            }

            // Any processor type with its own default folder counts as known.
            return Directory.Exists(GetDefaultFilesPath(processorType));
        }

        /// <summary>
        /// Determines whether the specified information is a simulator.
        /// </summary>
        /// <param name="info">The configuration of the resource to check against.</param>
        /// <returns>
        ///     <c>true</c> if the specified information is a simulator; otherwise, <c>false</c>.
        /// </returns>
        public static bool IsSimulator(ConfigInfo info)
        {
            // Ordinal, case-sensitive match. A null ProcessorType gives false.
            if (plcSim_.Equals(info.ProcessorType))
            {
                return true;
            }
            
            return false;
        }

        /// <summary>
        /// Copies a complete directory to a new location, will create any unexisting folder
        /// </summary>
        /// <param name="source">The source</param>
        /// <param name="destination">The destination</param>
        public static void CopyDirectory(string source, string destination)
        {
            //ensure destination has a trailing slash.
            if (destination[destination.Length - 1] != Path.DirectorySeparatorChar)
            {
                // Entry names are appended by plain concatenation below, so the destination must
                // end with a separator. An empty destination string fails on the index.
                destination += Path.DirectorySeparatorChar;
            }

            if (!Directory.Exists(destination))
            {
                // CreateDirectory also creates any missing parent folders.
                Directory.CreateDirectory(destination);
            }

            // Entries come back as full paths for both files and subfolders, hence the
            // Directory.Exists test per entry.
            string[] fileList = Directory.GetFileSystemEntries(source);
            foreach (string file in fileList)
            {
                if (Directory.Exists(file))
                {
                    //recursively copy deeper directories.
                    CopyDirectory(file, destination + Path.GetFileName(file));
                }
                else
                {
                    //no folders here, just a file
                    File.Copy(file, destination + Path.GetFileName(file), true);
                }
            }
        }
        #endregion

        #region Config Files Conversion
        /// <summary>
        /// Handles conversion from version V100 to V101 of Config Files.
        /// </summary>
        /// <param name="location">The location of the V100 configuration files.</param>
        /// <param name="newLocation">The location to save to.</param>
        internal static void MoveV100ConfigFiles(ADELib.Application application, string location, string newLocation)
        {
            // move the files to the new location
            string oldLocation = location + "\\" + configFiles_;
            // Copy first and delete only after it succeeds, so a failed copy leaves the old folder
            // in place.
            CopyDirectory(oldLocation, newLocation);
            // Recursive delete removes the whole old ConfigFiles tree.
            Directory.Delete(oldLocation, true);

            // check the important files availability
            string file = newLocation + "\\" + ConfigFilesConstants.UserDataXml;
            if (File.Exists(file))
            {
                // open and resave the file: conversion takes place there
                File.Move(file, file);
            }

            // Unlike the user data file, a missing task file is generated rather than skipped.
            file = newLocation + "\\" + ConfigFilesConstants.TaskDataXml;
            if (File.Exists(file))
            {
                // open and resave the file: conversion takes place there
                File.Move(file, file);
            }
            else
            {
                // we need to generate the task file here
                GenerateTaskFile(application, newLocation);
            }
        }

        /// <summary>
        /// Test if a given location contains version V100 Config Files.
        /// </summary>
        /// <param name="location">Path to the associated resource.</param>
        /// <returns>True is config files are found in location.</returns>
        internal static bool HasV100ConfigFiles(string location)
        {
            // Same folder name as configFiles_, looked up directly under the given resource
            // location.
            return Directory.Exists(location + "\\ConfigFiles");
        }

        /// <summary>
        /// Generate a basic task file when there is none.
        /// </summary>
        /// <remarks>Note that this does not generate a task file for an actual remote.</remarks>
        /// <param name="app">melneno application</param>
        /// <param name="path"> full path to the write file path</param>
        public static void GenerateTaskFile(ADELib.Application app, string path)
        {
            // insert something
            string taskName = "Task";
            // These collections are 1-based. Only the first configuration, resource and task are
            // used, and "Task" is kept when the resource has no tasks.
            if (app.ActiveProject.Hardware.Configurations.Item(1).Resources.Item(1).Tasks.Count > 0)
            {
                taskName = app.ActiveProject.Hardware.Configurations.Item(1).Resources.Item(1).Tasks.Item(1).Name;
            }

            // write the file
            ConfigFileGenerator.GenerateTaskFile(taskName, path);
        }
        #endregion
    }
}
