/*
 * Runs the add-in's jobs end to end, mostly by driving a HostSession with text commands and
 * reading back the host's replies, open forms and project files. Each test makes a fresh folder,
 * seeds it with config files where the case needs them, opens a project with a processor type,
 * then acts and checks. Remote checks go through the IRemoteProjectManager that
 * HostSession.Connect returns. One test joins the add-in to an ADELib.Application directly
 * instead, and two tests change shared machine state (a registry value, a local HTTP listener) and
 * restore it in finally blocks.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Threading;
using ADELib;
using Ixbeza.IEC61131.RemoteProject;
using Microsoft.Win32;
using Xunit;

namespace Ixbeza.IEC61131.Tests.AddIn
{
    /// <summary>
    /// The add-in's jobs, each run through the add-in as the stand-in MULTIPROG host joins it.
    /// </summary>
    public class AddInJobsTests
    {
        /// <summary>
        /// Seeds taskdata.xml with one task, Fast, holding one Module device (part CARD-1, name
        /// Card1) in IO group iMO1. Deleting Fast then leaves a device that must be moved to
        /// another task.
        /// </summary>
        private const string CardOnFast = "<tasks><task><name>Fast</name><device><deviceType>Module</deviceType><id>1</id>"
            + "<partNum>CARD-1</partNum><partName>Card1</partName><ioGroup>iMO1</ioGroup></device></task></tasks>";

        [Fact]
        public void ConnectRegistersAndShutdownUnregisters()
        {
            string folder = HostSession.NewFolder();
            string file = Path.Combine(folder, "Demo.mwt");
            // A minimal project with one configuration, one resource of processor MP2300Siec and
            // one cyclic task Main. Nothing creates it through the host, so its DataArea.ini and
            // the default config set are copied in by hand below.
            File.WriteAllText(file, "<Project><Hardware><Configuration name=\"Configuration\" plcType=\"MP2000_Series\">"
                + "<Resource name=\"Resource\" processorType=\"MP2300Siec\"><Task name=\"Main\" type=\"CYCLIC\" /></Resource></Configuration></Hardware></Project>");
            string configFiles = HostSession.ConfigFiles(folder);
            Directory.CreateDirectory(configFiles);
            File.Copy(Path.Combine(HostSession.Bin, "PLC", "MP2000_Series", "MP2300Siec", "COPY", "DataArea.ini"), Path.Combine(configFiles, "..", "DataArea.ini"));
            foreach (string defaultFile in Directory.GetFiles(Path.Combine(HostSession.Bin, "DefaultConfigSets", "MP2300Siec", "ConfigFiles")))
            {
                File.Copy(defaultFile, Path.Combine(configFiles, Path.GetFileName(defaultFile)));
            }

            ADELib.Application application = new ADELib.Application();
            GaltaDor.ExpressAddIn addIn = new GaltaDor.ExpressAddIn();
            // The same empty array is passed by ref to every add-in callback in this test.
            Array custom = new object[0];
            addIn.OnConnection(application, AdeConnectMode.adeConnectModeStartup, addIn, ref custom);
            addIn.OnStartupComplete(ref custom);
            // Once startup completes, the add-in has registered exactly one command, id 11, with
            // the host.
            Assert.Equal(new[] { 11 }, application.GetCommandIds());
            application.OpenProject(file, AdeConfirmRule.adeConfirmNone);
            Assert.NotNull(GalroDex.RemoteServer.ProjectManager);
            Assert.True(File.Exists(Path.Combine(configFiles, "userdata.xml")));
            application.CloseProject();
            Assert.Null(GalroDex.RemoteServer.ProjectManager);

            addIn.OnBeginShutdown(ref custom);
            addIn.OnDisconnection(AdeDisconnectMode.adeDisconnectModeHostShutdown, ref custom);
            // After shutdown the command is gone. Opening the project again must no longer publish
            // the project manager.
            Assert.Empty(application.GetCommandIds());
            application.OpenProject(file, AdeConfirmRule.adeConfirmNone);
            try
            {
                Assert.Null(GalroDex.RemoteServer.ProjectManager);
                // With the add-in disconnected, a task change to a bogus type and a download both
                // go through (the calls return true). Answering closes any form that appears, and
                // its returned list of windows must stay empty, so no dialog was shown.
                List<string> windows = HostSession.Answering(delegate
                {
                    Assert.True(application.ModifyTask(null, null, "Main", "BOGUS"));
                    Assert.True(application.StartDownload(null, null));
                }, delegate(System.Windows.Forms.Form form) { form.Close(); });
                Assert.Empty(windows);
            }
            finally
            {
                application.CloseProject();
            }
        }

        [Fact]
        public void OpenCopiesTheDefaultSetAndPublishesTheProjectManagerUntilClose()
        {
            string folder = HostSession.NewFolder();
            using (HostSession host = new HostSession())
            {
                // A new MP2300Siec project gets the six config files of the processor's default
                // set in its config folder.
                host.Run("new " + folder + " MP2300Siec", "opened");
                foreach (string file in new[] { "axis.xml", "hardware.xml", "io.xml", "servonet.xml", "userdata.xml", "taskdata.xml" })
                {
                    Assert.True(File.Exists(Path.Combine(HostSession.ConfigFiles(folder), file)), file);
                }

                IRemoteProjectManager manager = HostSession.Connect();
                Assert.True(manager.DeviceManager.TasksLoaded());
                host.Run("close", "closed");
                // After close, the manager obtained before it no longer answers; any exception
                // type is accepted.
                Assert.ThrowsAny<Exception>(() => manager.IsExpress());
            }
        }

        [Fact]
        public void ToolbarCommandStartsTheToolOrNamesTheUnknownProcessor()
        {
            string tool = HostSession.NewFolder();
            string started = Path.Combine(tool, "started.txt");
            // A shell script named like the tool writes its arguments to started.txt, so the test
            // can see how the add-in launched it. chmod makes it runnable.
            File.WriteAllText(Path.Combine(tool, "mwiecct.exe"), "#!/bin/sh\necho \"$*\" > '" + started + "'\n");
            Process.Start("chmod", "+x " + Path.Combine(tool, "mwiecct.exe")).WaitForExit();
            const string keyName = @"SOFTWARE\Ixbeza\MotionWorks IEC Express Configuration";
            RegistryKey key = Registry.LocalMachine.CreateSubKey(keyName);
            // Saves the InstallPath value before pointing it at the fake tool folder. The finally
            // block restores it, or deletes the whole key when there was no value before.
            object installPath = key.GetValue("InstallPath");
            key.SetValue("InstallPath", tool);
            key.Flush();
            try
            {
                using (HostSession host = new HostSession(express: true))
                {
                    string released = HostSession.NewFolder();
                    Directory.CreateDirectory(HostSession.ConfigFiles(released));
                    File.WriteAllText(Path.Combine(HostSession.ConfigFiles(released), "userdata.xml"), "<controllerConfig><versions><ide>1.1.0.11</ide></versions></controllerConfig>");
                    host.Run("new " + released + " MP2300Siec", "opened");
                    host.Run("command 11", "command executed");
                    // The tool runs as a separate process, so the test polls for its output: 100
                    // tries 100 ms apart, about ten seconds at most.
                    for (int i = 0; i < 100 && !File.Exists(started); i++)
                    {
                        Thread.Sleep(100);
                    }

                    // The tool was started with the single argument /express.
                    Assert.Equal("/express", File.ReadAllText(started).Trim());

                    // An MP2310iec project makes command 11 show a message naming that processor
                    // instead of starting the tool. The command completes only after OK is
                    // clicked.
                    host.Run("new " + HostSession.NewFolder() + " MP2310iec", "opened");
                    host.Run("command 11", "> command 11");
                    string window = host.Run("forms", "Button");
                    Assert.Contains("does not know the processor type", window);
                    Assert.Contains("MP2310iec", window);
                    host.Run("click OK", "command executed");
                }
            }
            finally
            {
                key.Close();
                if (installPath == null)
                {
                    Registry.LocalMachine.DeleteSubKeyTree(keyName);
                }
                else
                {
                    Registry.LocalMachine.OpenSubKey(keyName, true).SetValue("InstallPath", installPath);
                }
            }
        }

        [Fact]
        public void TaskChangesAreCheckedAndDevicesOfADeletedTaskMove()
        {
            string folder = HostSession.NewFolder();
            Directory.CreateDirectory(HostSession.ConfigFiles(folder));
            File.WriteAllText(Path.Combine(HostSession.ConfigFiles(folder), "taskdata.xml"), CardOnFast);
            using (HostSession host = new HostSession(express: true))
            {
                host.Run("new " + folder + " MP2300Siec", "opened");
                host.Run("addtask Fast CYCLIC", "task added");
                host.Run("addtask Slow CYCLIC", "task added");
                host.Run("addgroup iMO1 Fast", "IO group added");
                ClientHandler handler = new ClientHandler();
                // The handler counts configuration-change notifications sent to the remote client
                // over the whole test.
                HostSession.Connect().SetClientMessageHandler(handler);

                // The express host refuses an EVENT task type with a message, and the task stays
                // as it was.
                host.Run("settask Slow EVENT", "> settask");
                Assert.Contains("This task type is not valid for this edition.", host.Run("forms", "Button"));
                host.Run("click OK", "task change refused");

                host.Run("deltask Fast", "> deltask");
                // The delete dialog proposes moving Card1 to Slow. It offers the remaining tasks
                // plus <New Task>, but not Fast itself.
                string dialog = host.Run("forms", "cancel =");
                Assert.Contains("devices row: Card1 | Slow", dialog);
                Assert.Contains("(of: Slow, Background, <New Task>)", dialog);
                // Cancelling leaves task Fast in place.
                host.Run("click cancel", "task delete cancelled");
                Assert.Contains("task Fast CYCLIC", host.Run("show", "iogroup"));

                host.Run("deltask Fast", "> deltask");
                // Confirming removes Fast, moves iMO1 to Slow and rewrites taskdata.xml. Only this
                // completed delete counts as a configuration change, so ConfigChanged is 1.
                host.Run("click ok", "task deleted");
                string show = host.Run("show", "iogroup");
                Assert.DoesNotContain("task Fast ", show);
                Assert.Contains("iogroup iMO1 task=Slow", show);
                Assert.Contains("<name>Slow</name>", File.ReadAllText(Path.Combine(HostSession.ConfigFiles(folder), "taskdata.xml")));
                Assert.Equal(1, handler.ConfigChanged);
            }
        }

        [Fact]
        public void ANewTaskNamedInTheDialogIsInsertedAfterTheDelete()
        {
            string folder = HostSession.NewFolder();
            Directory.CreateDirectory(HostSession.ConfigFiles(folder));
            File.WriteAllText(Path.Combine(HostSession.ConfigFiles(folder), "taskdata.xml"), CardOnFast);
            using (HostSession host = new HostSession())
            {
                host.Run("new " + folder + " MP2300Siec", "opened");
                host.Run("addtask Fast CYCLIC", "task added");
                host.Run("addgroup iMO1 Fast", "IO group added");
                host.Run("deltask Fast", "> deltask");
                // Choosing <New Task> and filling in its name and type makes the delete create
                // that task.
                host.Run("set task <New Task>", "> set task");
                host.Run("set newTaskName Fast2", "> set newTaskName");
                host.Run("set newTaskType Event", "> set newTaskType");
                host.Run("click ok", "task deleted");
                // The new task is not there right after the delete. It appears only after the
                // host's wait, as an EVENT task holding iMO1.
                Assert.DoesNotContain("task Fast2", host.Run("show", "iogroup"));
                host.Run("wait 2", "> wait");
                string show = host.Run("show", "iogroup");
                Assert.Contains("task Fast2 EVENT", show);
                Assert.Contains("iogroup iMO1 task=Fast2", show);
            }
        }

        [Fact]
        public void ADownloadToAControllerOfAnotherModelOrLibraryIsCancelled()
        {
            string model = "MP2310iec";
            string library = "3.0.0";
            // A local HTTP listener stands in for the controller at 127.0.0.2. It answers
            // /fbLib/PLCopenPlus.xml with the library version and any other path with the hardware
            // description. The closure reads model and library on each request, so reassigning
            // them between downloads changes the replies.
            HttpListener controller = new HttpListener();
            controller.Prefixes.Add("http://127.0.0.2:80/");
            controller.Start();
            Thread server = new Thread(delegate()
            {
                while (controller.IsListening)
                {
                    try
                    {
                        HttpListenerContext context = controller.GetContext();
                        byte[] body = System.Text.Encoding.UTF8.GetBytes(context.Request.Url.AbsolutePath == "/fbLib/PLCopenPlus.xml"
                            ? "<library><version>" + library + "</version></library>"
                            : "<hardware><controller><model>MP2300S</model><firmware><model>" + model + "</model><version>1.1.3.4</version></firmware></controller></hardware>");
                        context.Response.OutputStream.Write(body, 0, body.Length);
                        context.Response.Close();
                    }
                    catch (Exception)
                    {
                    }
                }
            });
            server.IsBackground = true;
            server.Start();

            string folder = HostSession.NewFolder();
            string resource = Path.Combine(folder, "C", "Configuration", "R", "Resource");
            Directory.CreateDirectory(resource);
            // The resource's .set file names the listener's address in its COMPORT line, so a
            // download talks to the fake controller.
            File.WriteAllText(Path.Combine(resource, "Resource.set"), "\tCOMPORT: DLL plc\\socomm.dll 127.0.0.2\n");
            try
            {
                using (HostSession host = new HostSession())
                {
                    host.Run("new " + folder + " MP2300Siec", "opened");
                    host.Run("download", "> download");
                    // First the firmware model MP2310iec differs from the project's MP2300Siec,
                    // and the download is cancelled.
                    Assert.Contains("The controller model does not match", host.Run("forms", "Button"));
                    host.Run("click OK", "download cancelled");

                    model = "MP2300Siec";
                    host.Run("download", "> download");
                    // With the model matching, library 3.0.0 is rejected as a mismatch. With 2.1.0
                    // the download proceeds.
                    Assert.Contains("The function block library of the project does not match", host.Run("forms", "Button"));
                    host.Run("click OK", "download cancelled");

                    library = "2.1.0";
                    host.Run("download", "download went ahead");
                }
            }
            finally
            {
                controller.Stop();
            }
        }

        [Fact]
        public void ARemoteClientReadsTheProjectAndUpdatesItsTypesFromTheConfigFiles()
        {
            string folder = HostSession.NewFolder();
            using (HostSession host = new HostSession())
            {
                host.Run("new " + folder + " MP2300Siec Undefined", "opened");
                host.Run("addtask Main CYCLIC", "task added");
                IRemoteProjectManager manager = HostSession.Connect();

                // The project has exactly one configuration/resource pair, both numbered 1. Its
                // task list is the added Main followed by Background.
                IEnumerator<IControllerResource> mappings = manager.GetResourceMappings;
                Assert.True(mappings.MoveNext());
                Assert.Equal("Configuration", mappings.Current.ConfigurationName);
                Assert.Equal("Resource", mappings.Current.ResourceName);
                Assert.Equal(1, mappings.Current.ConfigurationIndex);
                Assert.Equal(1, mappings.Current.ResourceIndex);
                Assert.False(mappings.MoveNext());
                Assert.Equal(new List<string> { "Main", "Background" }, manager.DeviceManager.GetTaskList(1, 1));

                string hardware = Path.Combine(HostSession.ConfigFiles(folder), "hardware.xml");
                File.WriteAllText(hardware, File.ReadAllText(hardware).Replace("<model>MP2300Siec</model>", "<model>MP2300Siec</model>"));
                // After hardware.xml is rewritten, ConfigurationUpdated makes the add-in re-read
                // it. The resource is then shown with processor MP2300Siec and PLC type
                // MP2000_Series.
                manager.ConfigurationUpdated();
                Assert.Contains("processorType=MP2300Siec plcType=MP2000_Series", host.Run("show", "resource"));
            }
        }

        [Fact]
        public void OpenUpgradesADataAreaPastTheProcessorsLimitsOnly()
        {
            string folder = HostSession.NewFolder();
            string resource = Path.Combine(folder, "C", "Configuration", "R", "Resource");
            string copy = Path.Combine(HostSession.Bin, "PLC", "MP2000_Series", "MP2300Siec", "COPY");
            Directory.CreateDirectory(resource);
            // The NonRetain area runs from 16384 to 2000000, which the open treats as past the
            // processor's limits.
            File.WriteAllText(Path.Combine(resource, "DataArea.ini"), "Retain 0 16384\nNonRetain 16384 2000000\n");
            using (HostSession host = new HostSession())
            {
                host.Run("new " + folder + " MP2300Siec", "> new");
                Assert.Contains("The data area of the resource was outside", host.Run("forms", "Button"));
                host.Run("click OK", "opened");
                // After the message, DataArea.ini is replaced with the processor's COPY default,
                // and a .set file of the name given is present.
                Assert.Equal(File.ReadAllText(Path.Combine(copy, "DataArea.ini")), File.ReadAllText(Path.Combine(resource, "DataArea.ini")));
                Assert.True(File.Exists(Path.Combine(resource, "@$@$@$@$.set")));

                host.Run("close", "closed");
                // Ranges that stay inside the limits (Retain 0–8192, NonRetain 16384 plus 4096)
                // survive a reopen unchanged.
                File.WriteAllText(Path.Combine(resource, "DataArea.ini"), "Retain 0 8192\nNonRetain 16384 4096\n");
                host.Run("open " + Path.Combine(folder, "Demo.mwt"), "opened");
                Assert.Equal("Retain 0 8192\nNonRetain 16384 4096\n", File.ReadAllText(Path.Combine(resource, "DataArea.ini")));
            }
        }
    }
}
