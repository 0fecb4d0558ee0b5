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
                    Assert.True(tool.WaitForExit(60000), tool.StandardError.ReadToEnd());
                    Assert.Equal(0, tool.ExitCode);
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
                Assert.True(tool.WaitForExit(60000), tool.StandardError.ReadToEnd());
                Assert.Equal(0, tool.ExitCode);
            }
        }

        [Fact]
        public void ExceptionOnTheUiThreadIsTracedAndShown()
        {
            string folder = ToolTestData.CopyProject();
            string hardware = Path.Combine(folder, Path.Combine("C", Path.Combine("Configuration", Path.Combine("R", Path.Combine("Resource", Path.Combine("ConfigFiles", "hardware.xml"))))));
            ADELib.Application host = new ADELib.Application();
            host.OpenProject(Path.Combine(folder, "Demo.mwt"), AdeConfirmRule.adeConfirmOpenProjectIfOk);
            try
            {
                GalroDex.RemoteServer.LoadDeviceManager(host, false);
                GalroDex.DeviceManager deviceManager = (GalroDex.DeviceManager)GalroDex.RemoteServer.ProjectManager.DeviceManager;
                using (Process tool = StartTool())
                {
                    Assert.NotNull(X11Windows.WaitFor("Hardware Configuration", 60000));
                    string good = File.ReadAllText(hardware);
                    File.WriteAllText(hardware, "<hardware");
                    typeof(GalroDex.DeviceManager).GetMethod("SetModifiedConfig", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(deviceManager, null);

                    Assert.Equal("Internal Error", X11Windows.Close("Internal Error", 60000));
                    File.WriteAllText(hardware, good);
                    X11Windows.Close("Hardware Configuration", 60000);
                    Assert.True(tool.WaitForExit(60000));
                    string trace = tool.StandardError.ReadToEnd();
                    Assert.Contains("Unexpected Exception:", trace);
                    Assert.Contains("XmlException", trace);
                }
            }
            finally
            {
                GalroDex.RemoteServer.UnloadDeviceManager();
                host.CloseProject();
            }
        }

        private static Process StartTool()
        {
            ProcessStartInfo info = new ProcessStartInfo("mono", "\"" + Path.Combine(ToolTestData.BinDirectory, "mwiecct.exe") + "\"");
            info.UseShellExecute = false;
            info.RedirectStandardError = true;
            info.EnvironmentVariables["MONO_IOMAP"] = "all";
            info.EnvironmentVariables["MONO_TRACE_LISTENER"] = "Console.Error";
            return Process.Start(info);
        }
    }
}
