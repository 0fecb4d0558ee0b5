/*
 * Starts the configuration tool under Mono as a separate process and drives it through its
 * windows. X11Windows finds and closes those windows, and xdotool types into them. Most tests
 * first open the copied project in the automation host and publish the device manager through
 * WithPublishedProject, so the tool can attach to it. Results are then read from the files left in
 * the project folder. AssertEnds requires each run to end with exit code 0 within a minute.
 */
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
    /// and the add-in's project manager, which this test process plays.
    /// The tool's windows are closed as by a user's click on their close box.
    /// </summary>
    public class ToolJobsTests
    {
        /// <summary>
        /// Reads the private field notifier_ by reflection; if the field did not exist, GetField
        /// would give null and the later GetValue would throw.
        /// </summary>
        private static readonly FieldInfo notifier_ = typeof(GalroDex.DeviceManager).GetField("notifier_", BindingFlags.Instance | BindingFlags.NonPublic);

        [Fact]
        public void ToolAttachesAndSavesWhenTheUserClosesIt()
        {
            string folder = ToolTestData.CopyProject();
            string resource = Path.Combine(folder, Path.Combine("C", Path.Combine("Configuration", Path.Combine("R", "Resource"))));
            WithPublishedProject(folder, delegate
            {
                GalroDex.DeviceManager deviceManager = (GalroDex.DeviceManager)GalroDex.RemoteServer.ProjectManager.DeviceManager;
                using (Process tool = StartTool())
                {
                    // Close returns the full title of the window it closed, which names the
                    // project and resource the tool attached to.
                    Assert.Equal("Hardware Configuration - Project Demo, resource Resource (Configuration)",
                        X11Windows.Close("Hardware Configuration", 60000));
                    AssertEnds(tool);
                }
                // Once the tool has ended, the device manager must no longer hold a notifier.
                Assert.Null(notifier_.GetValue(deviceManager));
            });

            // These run after WithPublishedProject has closed the project, so they read what is on
            // disk then. The COMPORT line differs from the one CopyProject writes, so finding it
            // shows the tool rewrote Resource.set.
            Assert.Contains("<positionScale>8388.608</positionScale>", File.ReadAllText(Path.Combine(resource, Path.Combine("ConfigFiles", "userdata.xml"))));
            Assert.Contains("socomm.dll 192.168.1.1", File.ReadAllText(Path.Combine(resource, "Resource.set")));
            string project = File.ReadAllText(Path.Combine(folder, "Demo.mwt"));
            // CopyProject writes a different processor type, so this shows the project file was
            // changed; each listed IO group must appear as a name attribute.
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
            WithPublishedProject(folder, delegate
            {
                using (Process tool = StartTool())
                {
                    try
                    {
                        Assert.NotNull(X11Windows.WaitFor("Hardware Configuration", 60000));
                        // Deleting the config folder while the tool is open makes its close path
                        // throw, so the test waits for the error window instead of an exit.
                        Directory.Delete(configFiles, true);
                        X11Windows.Close("Hardware Configuration", 60000);
                        Assert.Equal("Internal Error", X11Windows.WaitFor("Internal Error", 60000));
                    }
                    finally
                    {
                        // The test never closes the error window, so the tool is killed in every
                        // case.
                        tool.Kill();
                    }
                    // Reading standard error after the kill lets ReadToEnd return once the pipe
                    // closes instead of waiting on a live process.
                    string trace = tool.StandardError.ReadToEnd();
                    Assert.Contains("Unexpected Exception:", trace);
                    Assert.Contains("ModuleConfigurationUserControl.Close", trace);
                }
            });
        }

        [Fact]
        public void WhatTheLoadLeftOutIsShownAndNothingIsSaved()
        {
            string folder = ToolTestData.CopyProject("UnknownPart");
            string configFiles = Path.Combine(folder, Path.Combine("C", Path.Combine("Configuration", Path.Combine("R", Path.Combine("Resource", "ConfigFiles")))));
            string hardware = File.ReadAllText(Path.Combine(configFiles, "hardware.xml"));
            WithPublishedProject(folder, delegate
            {
                using (Process tool = StartTool())
                {
                    X11Windows.Close("Hardware Configuration", 60000);
                    // Since the load left a part out, closing the main window brings up a second
                    // window saying the configuration was not saved; closing that ends the tool.
                    Assert.Equal("Configuration Not Saved", X11Windows.Close("Configuration Not Saved", 60000));
                    AssertEnds(tool);
                }
            });

            Assert.Equal(hardware, File.ReadAllText(Path.Combine(configFiles, "hardware.xml")));
            Assert.DoesNotContain("<IoGroup", File.ReadAllText(Path.Combine(folder, "Demo.mwt")));
        }

        [Fact]
        public void AProjectPickedInTheOpenDialogIsShownAndSaved()
        {
            string folder = ToolTestData.CopyProject();
            using (new Ixbeza.IEC61131.Tests.AddIn.HostSession())
            using (Process tool = StartTool())
            {
                Assert.NotNull(X11Windows.WaitFor("CP-Automation Tool", 60000));
                // Types the project path into the focused open dialog at 20 ms per key, then
                // presses Return; each xdotool call is awaited before the next.
                Process.Start("xdotool", "search --sync --onlyvisible --name \"CP-Automation Tool\" windowfocus --sync type --delay 20 \""
                    + Path.Combine(folder, "Demo.mwt") + "\"").WaitForExit();
                Process.Start("xdotool", "key Return").WaitForExit();
                Assert.Equal("Hardware Configuration - Project Demo, resource Resource (Configuration)",
                    X11Windows.Close("Hardware Configuration", 60000));
                AssertEnds(tool);
            }

            // The project here came from the dialog, not from WithPublishedProject, and the
            // rewritten COMPORT line shows the tool saved it.
            Assert.Contains("socomm.dll 192.168.1.1", File.ReadAllText(Path.Combine(folder, "C", "Configuration", "R", "Resource", "Resource.set")));
        }

        /// <summary>
        /// Runs an action while this process has the project open, as the stand-in MULTIPROG does, and publishes
        /// its project manager, as the add-in does.
        /// </summary>
        private static void WithPublishedProject(string folder, Action run)
        {
            ADELib.Application host = new ADELib.Application();
            host.OpenProject(Path.Combine(folder, "Demo.mwt"), AdeConfirmRule.adeConfirmOpenProjectIfOk);
            try
            {
                GalroDex.RemoteServer.LoadDeviceManager(host, false);
                run();
            }
            finally
            {
                // The device manager is unloaded before the project is closed, the reverse of
                // setup, even when the action throws.
                GalroDex.RemoteServer.UnloadDeviceManager();
                host.CloseProject();
            }
        }

        private static void AssertEnds(Process tool)
        {
            // On a timeout the tool is killed before its standard error is read, so ReadToEnd can
            // finish, and the trace goes into the failure message.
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
            // Redirecting standard error and setting environment variables both require
            // UseShellExecute to be false.
            info.RedirectStandardError = true;
            // MONO_IOMAP=all makes Mono resolve file paths regardless of letter case and backslash
            // separators.
            info.EnvironmentVariables["MONO_IOMAP"] = "all";
            
            return Process.Start(info);
        }
    }
}
