using System;
using System.Resources;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using System.IO;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using Microsoft.Win32;
using Ixbeza.IEC61131.IdeUtil;

namespace GalroDex
{
    /// <summary>
    /// Provides Solution Explorer Toolbar Extension
    /// </summary>
    [SuppressMessage("Microsoft.StyleCop.CSharp.MaintainabilityRules", "SA1402:FileMayOnlyContainASingleClass", Justification = "Related stuff")]
    public class ToolbarExtensions : ADELib.IAdeCommandTarget, ADELib.IAdeExternalResources2
    {
        #region Class Constants
        /// <summary>
        /// Indicates an uncompressed Windows Bitmap.
        /// </summary>
        public const int IMAGE_BITMAP = 0;

        /// <summary>
        /// Indicates loading a file version of an image.
        /// </summary>
        public const int LR_LOADFROMFILE = 0x0010;

        /// <summary>
        /// Indicates loading the default size image.
        /// </summary>
        public const int LR_DEFAULTSIZE = 0x0040;

        /// <summary>
        /// Indicates creating a DIB section.
        /// </summary>
        public const int LR_CREATEDIBSECTION = 0x2000;
        #endregion

        #region Class Variables

        /// <summary>
        /// Interface pointer for the Application Interface.
        /// </summary>
        private ADELib.Application application_;
        private int cookie_;

        private int[] commandIds_;
        private string[] controlIds_;
        private ADELib.AdeMenuExtension[] menus_;
        private ADELib.AdeToolbarBitmap2[] bitmaps_;
        private ADELib.AdeToolbarItem[] toolbars_;
        private string toolTip_;

        /// <summary>
        /// Melneno Configuration Tool Executable Instance
        /// </summary>
        private Process ctProcess_;

        /// <summary>
        /// Windows Registry Key Instance
        /// </summary>
        private RegistryKey installPathKey_;

        /// <summary>
        /// Melneno Install Path
        /// </summary>
        private string installPath_;

        /// <summary>
        /// Extended Large Bitmap Handle
        /// </summary>
        private int largeBitmapHandle_;

        /// <summary>
        /// Extended Small Bitmap Handle
        /// </summary>
        private int smallBitmapHandle_;

        /// <summary>
        /// First Instance.
        /// Indicates if this is the first instance of the add-in being attempted to be created.
        /// False indicates an error.
        /// </summary>
        private bool firstInstance_;
        #endregion

        #region Library Functions
        /// <summary>
        /// LoadImage Windows Library Function
        /// </summary>
        /// <param name="hinst">Handle</param>
        /// <param name="lpszName">File Name</param>
        /// <param name="uType">Image Type</param>
        /// <param name="cxDesired">Image Width</param>
        /// <param name="cyDesired">Image Length</param>
        /// <param name="fuLoad">Image to Load</param>
        /// <returns>Loaded Image Handle</returns>
        [DllImport("User32.dll", CharSet = CharSet.Auto, SetLastError = true)]
        private static extern IntPtr LoadImage(IntPtr hinst, string lpszName, uint uType, int cxDesired, int cyDesired, uint fuLoad);
        #endregion

        #region Constructor
        /// <summary>
        /// Initializes a new instance of the ToolbarExtensions class.
        /// </summary>
        /// <param name="application">ADE Application Instance</param>
        public ToolbarExtensions(ADELib.Application application)
        {
            application_ = application;

            try
            {
                bool isExpress = Environment.CommandLine.Contains(ProjectManagerText.SwitchExpress);

                installPathKey_ = Registry.LocalMachine.OpenSubKey("SOFTWARE");
                installPathKey_ = installPathKey_?.OpenSubKey("Ixbeza");

                string configVersion = isExpress ? "Express" : "Pro";
                installPathKey_ = installPathKey_?.OpenSubKey($"MotionWorks IEC {configVersion} Configuration");

                if (installPathKey_ != null)
                {
                    ctProcess_ = new Process();
                    installPath_ = installPathKey_.GetValue("InstallPath").ToString();
                    ctProcess_.StartInfo.FileName = Path.Combine(installPath_, "mwiecct.exe");
                    if (isExpress)
                    {
                        ctProcess_.StartInfo.Arguments = ProjectManagerText.SwitchExpress;
                    }
                }
                else
                {
                    installPath_ = application_.Path;
                }

                controlIds_ = new string[] { };
                menus_ = new ADELib.AdeMenuExtension[] { };
                commandIds_ = new int[] { (int)CommandIds.OpenConfigurationTool };
                toolbars_ = new ADELib.AdeToolbarItem[1];
                toolbars_[0].CommandIDs = commandIds_;
                toolbars_[0].DisplayName = ProjectManagerText.CTButtonDisplayName;
                toolbars_[0].ToolbarID = (int)Toolbars.ConfigurationToolToolbar;

                string smallBitmapFileName = installPath_ + "\\images\\Toolbar\\MelneNoCTSmall.bmp";
                string largeBitmapFileName = installPath_ + "\\images\\Toolbar\\MelneNoCTLarge.bmp";
                if (File.Exists(smallBitmapFileName))
                {
                    smallBitmapHandle_ = (int)LoadImage(IntPtr.Zero, smallBitmapFileName, IMAGE_BITMAP, 0, 0, LR_LOADFROMFILE | LR_CREATEDIBSECTION | LR_DEFAULTSIZE);
                }
                else
                {
                    smallBitmapHandle_ = AddInResources.CTIconSmall.GetHbitmap().ToInt32();
                }

                if (File.Exists(largeBitmapFileName))
                {
                    largeBitmapHandle_ = (int)LoadImage(IntPtr.Zero, largeBitmapFileName, IMAGE_BITMAP, 0, 0, LR_LOADFROMFILE | LR_CREATEDIBSECTION | LR_DEFAULTSIZE);
                }
                else
                {
                    largeBitmapHandle_ = AddInResources.CTIconLarge.GetHbitmap().ToInt32();
                }

                bitmaps_ = new ADELib.AdeToolbarBitmap2[1];
                bitmaps_[0].BitmapHandle = smallBitmapHandle_;
                bitmaps_[0].LargeBitmapHandle = largeBitmapHandle_;
                bitmaps_[0].CommandIDs = commandIds_;
                toolTip_ = ProjectManagerText.CTButtonToolTip;

                firstInstance_ = (bool)application_.Properties.Item(ADELib.AdeApplicationProperty.AdeApplicationPropertyFirstInstance).Value;
            }
            catch (Exception e)
            {
                MessageBox.Show(e.Message, "ToolbarExtensions constructor");
            }
        }
        #endregion

        #region Class Methods

        /// <summary>
        /// This method releases the reference of the interface pointers.
        /// </summary>
        private void ReleaseReference()
        {
            if (application_ != null)
            {
                // Release all interface pointers to properly free allocated memory
                if (Marshal.IsComObject(application_)) Marshal.ReleaseComObject(application_);
                application_ = null;
            }

            GC.Collect();
        }
        #endregion

        #region IToolbarExtensions Implementation

        /// <summary>
        /// This method registers the Toolbar Extension object.
        /// </summary>
        /// <param name="addInName">The name of the add-in</param>
        public void Register(string addInName)
        {
            cookie_ = application_.AdviseFrameworkExtension2(addInName, this, this);
        }

        /// <summary>
        /// This method unregisters the Toolbar Extension object and releases all references.
        /// </summary>
        public void Unregister()
        {
            application_.UnadviseFrameworkExtension2(cookie_);
            ReleaseReference();
        }
        #endregion

        #region IAdeExternalResources2 Members

        /// <summary>
        /// This method returns the CommandIDs for the MenuExtension.
        /// </summary>
        /// <returns>The array of Command IDs</returns>
        public Array GetCommandIDs()
        {
            return commandIds_;
        }

        /// <summary>
        /// This method returns the controls id for the MenuExtension.
        /// </summary>
        /// <returns>The array of Control IDs</returns>
        public Array GetControlIDs()
        {
            return controlIds_;
        }

        /// <summary>
        /// This method returns the menus for the MenuExtension.
        /// </summary>
        /// <returns>The array of Menus</returns>
        public Array GetMenus()
        {
            return menus_;
        }

        /// <summary>
        /// This method returns the toolbars and bitmaps
        /// </summary>
        /// <param name="bitmaps">Toolbars and Bitmaps</param>
        /// <returns>AdeToolbatItem instance</returns>
        public Array GetToolbars(ref Array bitmaps)
        {
            bitmaps = bitmaps_;
            return toolbars_;
        }
        #endregion

        #region IAdeCommandTarget Members

        /// <summary>
        /// This method executes a command based on its CommandId.
        /// </summary>
        /// <param name="CommandId">The Command to Execute</param>
        public void Execute(int CommandId)
        {
            try
            {
                if (CommandId == (int)CommandIds.OpenConfigurationTool)
                {
                    ConfigInfo configInfo = ConfigurationLoadUtilities.GetConfigInfo(application_);
                    if (!ConfigurationLoadUtilities.IsKnownProcessorType(configInfo.ProcessorType))
                    {
                        MessageBox.Show(
                                        ProjectManagerText.UnknownProcessorTypeMessage + "\n\n" + ProjectManagerText.UnknownProcessor + configInfo.ProcessorType,
                                        ProjectManagerText.ConfigurationError,
                                        MessageBoxButtons.OK,
                                        MessageBoxIcon.Asterisk);
                        return;
                    }

                    if (ConfigurationLoadUtilities.IsSimulator(configInfo))
                    {
                        MessageBox.Show(
                                        ProjectManagerText.SimulatorProcessorType,
                                        ProjectManagerText.ConfigurationError,
                                        MessageBoxButtons.OK,
                                        MessageBoxIcon.Asterisk);
                        return;
                    }

                    // Check whether the project was saved by a newer version
                    VersionChecker versionChecker = new VersionChecker();
                    VersionCheckData data = versionChecker.GetProjectNewerThanIdeData(configInfo.ConfigFilesPath);
                    if (data.State)
                    {
                        // Prompt the user with a warning about this newer project
                        string message = VersionNewerText.NewerProjectOpenText(data);
                        string caption = VersionNewerText.NewerProjectCaption();
                        DialogResult result = MessageBox.Show(message, caption, MessageBoxButtons.OKCancel);

                        // Cancel the open
                        if (result == DialogResult.Cancel)
                        {
                            return;
                        }
                    }

                    if (ctProcess_ != null)
                    {
                        ctProcess_.Start();
                    }
                    else
                    {
                        MessageBox.Show("Configuration Tool install path not found!", "Toolbar Execution");
                    }
                }
            }
            catch (Exception e)
            {
                MessageBox.Show(e.Message, "Toolbar Execution [Id " + CommandId + "]");
            }
        }
        
        /// <summary>
        /// This method returns the tooltip for the corresponding command.
        /// </summary>
        /// <param name="CommandId">The command.</param>
        /// <returns>The tooltip text.</returns>
        public string GetDescription(int CommandId)
        {
            return toolTip_;
        }

        /// <summary>
        /// This method returns which menu and right-click menu extensions contain this object.
        /// </summary>
        /// <returns>The MenuSet enum value.</returns>
        public int GetMenuSet()
        {
            return (int)ADELib.AdeMenuSet.AdeMenuSetExplorer;
        }

        /// <summary>
        /// This method returns the status of the corresponding menu command.
        /// </summary>
        /// <param name="CommandId">The command.</param>
        /// <returns>The AdeStatus enum value</returns>
        public int GetStatus(int CommandId)
        {
            if (CommandId == (int)CommandIds.OpenConfigurationTool &&
                 firstInstance_ &&
                 application_.IsProjectOpen())
            {
                return (int)ADELib.AdeStatus.AdeStatusSupported;
            }

            return (int)ADELib.AdeStatus.AdeStatusUnsupported;
        }
        #endregion
    }//end class
}//end namespace
