using System;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Threading;
using ADELib;
using Xunit;

namespace Ixbeza.IEC61131.Tests.Tool
{
    /// <summary>
    /// The configuration tool bin/mwiecct.exe, started as its own process next to the stand-in MULTIPROG
    /// and the add-in's project manager, which this test process plays (issue 4 jobs 1 to 4, issue 5 jobs 1 and 2).
    /// The tool's windows are closed as by a user's click on their close box.
    /// </summary>
    public class ToolJobsTests
    {
        private static readonly FieldInfo notifier_ = typeof(GalroDex.DeviceManager).GetField("notifier_", BindingFlags.Instance | BindingFlags.NonPublic);

        [Fact]
        public void ToolAttachesAndSavesWhenTheUserClosesIt()
        {
            string folder = ToolTestData.CopyProject();
            string resource = Path.Combine(folder, Path.Combine("C", Path.Combine("Configuration", Path.Combine("R", "Resource"))));
            ADELib.Application host = new ADELib.Application();
            host.OpenProject(Path.Combine(folder, "Demo.mwt"), AdeConfirmRule.adeConfirmOpenProjectIfOk);
            try
            {
                GalroDex.RemoteServer.LoadDeviceManager(host, false);
                GalroDex.DeviceManager deviceManager = (GalroDex.DeviceManager)GalroDex.RemoteServer.ProjectManager.DeviceManager;
                using (Process tool = StartTool())
                {
                    Assert.Equal("Hardware Configuration - Project Demo, resource Resource (Configuration)",
                        X11Windows.Close("Hardware Configuration", 60000));
                    AssertEnds(tool);
                }
                Assert.Null(notifier_.GetValue(deviceManager));
            }
            finally
            {
                GalroDex.RemoteServer.UnloadDeviceManager();
                host.CloseProject();
            }

            Assert.Contains("<positionScale>8388.608</positionScale>", File.ReadAllText(Path.Combine(resource, Path.Combine("ConfigFiles", "userdata.xml"))));
            Assert.Contains("socomm.dll 192.168.1.1", File.ReadAllText(Path.Combine(resource, "Resource.set")));
            string project = File.ReadAllText(Path.Combine(folder, "Demo.mwt"));
            Assert.Contains("processorType=\"MP2300Siec\"", project);
            foreach (string group in new string[] { "iEip1", "oEip1", "iMb1In", "IAX1", "IMO1", "OMO1" })
            {
                Assert.Contains("name=\"" + group + "\"", project);
            }
        }

        [Fact]
        public void WithoutAnOpenProjectTheOpenDialogComesAndCancelEndsTheTool()
        {
            Assert.False(new ADELib.Application().IsProjectOpen());
            using (Process tool = StartTool())
            {
                Assert.Equal("CP-Automation Tool", X11Windows.Close("CP-Automation Tool", 60000));
                AssertEnds(tool);
            }
        }

        [Fact]
        public void ExceptionOnTheUiThreadIsTracedAndShown()
        {
            string folder = ToolTestData.CopyProject();
            string configFiles = Path.Combine(folder, Path.Combine("C", Path.Combine("Configuration", Path.Combine("R", Path.Combine("Resource", "ConfigFiles")))));
            ADELib.Application host = new ADELib.Application();
            host.OpenProject(Path.Combine(folder, "Demo.mwt"), AdeConfirmRule.adeConfirmOpenProjectIfOk);
            try
            {
                GalroDex.RemoteServer.LoadDeviceManager(host, false);
                using (Process tool = StartTool())
                {
                    try
                    {
                        Assert.NotNull(X11Windows.WaitFor("Hardware Configuration", 60000));
                        Directory.Delete(configFiles, true);
                        X11Windows.Close("Hardware Configuration", 60000);
                        Assert.Equal("Internal Error", X11Windows.WaitFor("Internal Error", 60000));
                    }
                    finally
                    {
                        tool.Kill();
                    }
                    string trace = tool.StandardError.ReadToEnd();
                    Assert.Contains("Unexpected Exception:", trace);
                    Assert.Contains("ModuleConfigurationUserControl.Close", trace);
                }
            }
            finally
            {
                GalroDex.RemoteServer.UnloadDeviceManager();
                host.CloseProject();
            }
        }

        private static void AssertEnds(Process tool)
        {
            if (!tool.WaitForExit(60000))
            {
                tool.Kill();
                Assert.Fail("The tool did not end: " + tool.StandardError.ReadToEnd());
            }
            Assert.Equal(0, tool.ExitCode);
        }

        private static Process StartTool()
        {
            ProcessStartInfo info = new ProcessStartInfo("mono", "\"" + Path.Combine(ToolTestData.BinDirectory, "mwiecct.exe") + "\"");
            info.UseShellExecute = false;
            info.RedirectStandardError = true;
            info.EnvironmentVariables["MONO_IOMAP"] = "all";
            
            return Process.Start(info);
        }
    }
}
