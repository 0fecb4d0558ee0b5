/*
 * Holds fixed option strings for project setup: PLC families, processor models and task types.
 * Task types come in two forms: display text read from ConfigStrings and the upper-case names used
 * for Multiprog. The processor helpers map a model string to its PLC family and build a relative
 * directory path from both.
 */
namespace Ixbeza.IEC61131.IdeUtil
{
    public static class ProjectOptionTypes
    {
        public static class PLC
        {
            public static string MP2000Series
            {
                get { return "MP2000_Series"; }
            }

            public static string Simulator
            {
                get { return "PLC_Simulator"; }
            }

            public static string Undefined
            {
                get { return "Undefined"; }
            }
        }
        public static class Processor
        {
            public static string MP2300
            {
                get { return "MP2300iec"; }
            }

            public static string MP2300S
            {
                get { return "MP2300Siec"; }
            }

            public static string MP2310
            {
                get { return "MP2310iec"; }
            }

            /// <summary>
            /// Matching is exact and case-sensitive, so each of the three listed models maps to
            /// MP2000_Series, while anything else, including "mp2300iec" or null, returns
            /// Undefined; Simulator is never returned here.
            /// </summary>
            public static string GetPlcType(string processorType)
            {
                if (processorType == MP2300)
                {
                    return PLC.MP2000Series;
                }
                else if (processorType == MP2300S)
                {
                    return PLC.MP2000Series;
                }
                else if (processorType == MP2310)
                {
                    return PLC.MP2000Series;
                }
                return PLC.Undefined;
            }

            /// <summary>
            /// For "MP2310iec" this yields "PLC\MP2000_Series\MP2310iec"; an unknown "X" yields
            /// "PLC\Undefined\X".
            /// </summary>
            public static string GetProcessorFileDirectory(string processorType)
            {
                return "PLC\\" + GetPlcType(processorType) + "\\" + processorType;
            }
        }

        public static class Task
        {
            #region Dialog TaskOperatorNames
            /// <summary>
            /// Default here returns ConfigStrings.DisplayedTaskBackground, whereas
            /// Multiprog.Default returns "DEFAULT".
            /// </summary>
            public static class Dialog
            {
                public static string Cyclic
                {
                    get { return ConfigStrings.DisplayedTaskCyclic; }
                }

                public static string Default
                {
                    get { return ConfigStrings.DisplayedTaskBackground; }
                }

                public static string Event
                {
                    get { return ConfigStrings.DisplayedTaskEvent; }
                }

                public static string System
                {
                    get { return ConfigStrings.DisplayedTaskSystem; }
                }
            }
            #endregion
            #region Multiprog TaskOperatorNames
            /// <summary>
            /// These are fixed upper-case literals, unlike the Dialog names, which come from
            /// ConfigStrings.
            /// </summary>
            public static class Multiprog
            {
                public static string Cyclic
                {
                    get { return "CYCLIC"; }
                }

                public static string Default
                {
                    get { return "DEFAULT"; }
                }

                public static string Event
                {
                    get { return "EVENT"; }
                }

                public static string System
                {
                    get { return "SYSTEM"; }
                }
            }
            #endregion
        }
    }
}
