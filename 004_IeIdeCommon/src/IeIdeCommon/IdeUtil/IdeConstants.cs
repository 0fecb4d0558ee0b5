/*
 * Shared names and characters for the IDE: the background task name, fixed project and processor
 * file names, memory area names, the PLCopenPlus library file names and the wildcard characters
 * used in part masks. Every member is a constant or a read-only property that returns a fixed
 * string, except BackgroundTask, which passes through ConfigStrings.BackgroundTask.
 */
using System;

// These are commonly used constants that are used in both the IEC IDE, 
// and Multiprog.
namespace Ixbeza.IEC61131.IdeUtil
{
    public static class IdeConstants
    {
        public static string BackgroundTask
        {
            get
            {
                return ConfigStrings.BackgroundTask;
            }
        }

        public static class File
        {
            public static class Project
            {
                public static string AtLibraryLst
                {
                    get { return "@LIBRARY.LST"; }
                }
            }
            public static class Processor
            {
                public static string AtDollarSet
                {
                    get { return "@$@$@$@$.set"; }
                }
                public static string DataAreaIni
                {
                    get { return "DataArea.ini"; }
                }
                public static string LimitsRef
                {
                    get { return "Limits.ref"; }
                }

                public static class Memory
                {
                    public static string Retain
                    {
                        get { return "Retain"; }
                    }
                    public static string NonRetain
                    {
                        get { return "NonRetain"; }
                    }

                }
            }

            public static class PlcOpenPlusXml
            {
                public static string GeneralName
                {
                    get { return "PLCopenPlus"; }
                }

                public static string  FirmwareLibrary
                {
                    // Built from GeneralName, so this always reads "PLCopenPlus.xml".
                    get { return GeneralName + ".xml"; }
                }

                public static string ProconAny
                {
                    // A separate shorter name, "PLCopenP.xml", that does not follow GeneralName.
                    get { return "PLCopenP" + ".xml"; }
                }
            }
        }

        /// <summary>
        /// MaskedPartIdentifier reads DatabaseSingle and DatabaseEnd when it matches a part number
        /// against a mask.
        /// </summary>
        public static class WildCards
        {
            // Single Character
            public const char DatabaseSingle = '*';

            // Up to End of Line
            public const char DatabaseEnd = '+';

            // Single Character
            public const char ControllerSingle = '#';
        }
    }
}
