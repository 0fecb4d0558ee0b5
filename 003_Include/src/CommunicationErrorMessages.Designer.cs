using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Diagnostics;
using System.Globalization;
using System.Resources;

namespace Ixbeza.IEC61131.IdeMotion
{
    [GeneratedCode("System.Resources.Tools.StronglyTypedResourceBuilder", "2.0.0.0")]
    [DebuggerNonUserCode()]
    internal class CommunicationErrorMessages
    {
        private static ResourceManager resourceMan;
        private static CultureInfo resourceCulture;

        internal CommunicationErrorMessages()
        {
        }

        [EditorBrowsable(EditorBrowsableState.Advanced)]
        internal static ResourceManager ResourceManager
        {
            get
            {
                if (object.ReferenceEquals(resourceMan, null))
                {
                    ResourceManager temp = new ResourceManager("Ixbeza.IEC61131.IdeMotion.CommunicationErrorMessages", typeof(CommunicationErrorMessages).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }

        [EditorBrowsable(EditorBrowsableState.Advanced)]
        internal static CultureInfo Culture
        {
            get { return resourceCulture; }
            set { resourceCulture = value; }
        }

        internal static string ClearAlarmError
        {
            get { return ResourceManager.GetString("ClearAlarmError", resourceCulture); }
        }

        internal static string DiagnosticError
        {
            get { return ResourceManager.GetString("DiagnosticError", resourceCulture); }
        }

        internal static string DisableAxisError
        {
            get { return ResourceManager.GetString("DisableAxisError", resourceCulture); }
        }

        internal static string EnableAxisError
        {
            get { return ResourceManager.GetString("EnableAxisError", resourceCulture); }
        }

        internal static string ReadAlarmError
        {
            get { return ResourceManager.GetString("ReadAlarmError", resourceCulture); }
        }

        internal static string ReadHistoryAlarmError
        {
            get { return ResourceManager.GetString("ReadHistoryAlarmError", resourceCulture); }
        }

        internal static string ReadingDrivePns
        {
            get { return ResourceManager.GetString("ReadingDrivePns", resourceCulture); }
        }

        internal static string ReadingIoError
        {
            get { return ResourceManager.GetString("ReadingIoError", resourceCulture); }
        }

        internal static string ResetAbsoluteEncoderError
        {
            get { return ResourceManager.GetString("ResetAbsoluteEncoderError", resourceCulture); }
        }

        internal static string ServoNetError
        {
            get { return ResourceManager.GetString("ServoNetError", resourceCulture); }
        }

        internal static string TestMoveFailed
        {
            get { return ResourceManager.GetString("TestMoveFailed", resourceCulture); }
        }

        internal static string TestMoveFailedAxisInUse
        {
            get { return ResourceManager.GetString("TestMoveFailedAxisInUse", resourceCulture); }
        }
    }
}
