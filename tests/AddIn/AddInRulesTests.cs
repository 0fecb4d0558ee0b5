/*
 * Tests three rules of the add-in, in the test process: which task types ModifyTask accepts, how
 * the reassign dialog turns its choices into a change list and new tasks, and that task data
 * written by ConfigFileGenerator reads back with its device types. The first test opens a project
 * written into a fresh HostSession folder. Its finally block must unregister the observer and
 * close the project even when an assertion fails. The other two tests work only on objects and
 * files they build themselves.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using ADELib;
using GalroDex;
using Ixbeza.IEC61131.IdeUtil;
using Ixbeza.IEC61131.RemoteProject;
using Xunit;

namespace Ixbeza.IEC61131.Tests.AddIn
{
    /// <summary>
    /// The rules that the add-in's jobs rest on.
    /// </summary>
    public class AddInRulesTests
    {
        [Fact]
        public void TaskTypesAreCheckedUnderTheirMultiprogNames()
        {
            // Each call gives a folder under a new unique parent, so tests that all write Demo.mwt
            // never share a file.
            string folder = HostSession.NewFolder();
            string file = Path.Combine(folder, "Demo.mwt");
            File.WriteAllText(file, "<Project><Hardware><Configuration name=\"Configuration\" plcType=\"MP2000_Series\">"
                + "<Resource name=\"Resource\" processorType=\"MP2300Siec\"><Task name=\"Main\" type=\"CYCLIC\" /></Resource></Configuration></Hardware></Project>");
            ADELib.Application application = new ADELib.Application();
            // The observer is registered before the project is opened, and the finally block
            // unregisters it before closing the project.
            TaskProjectStructureObserver observer = new TaskProjectStructureObserver(application);
            observer.Register();
            application.OpenProject(file, AdeConfirmRule.adeConfirmNone);
            try
            {
                // Answering closes every window that opens during the four calls and records its
                // caption. The list must then hold exactly the ErrorChange caption, so across the
                // four calls only one window opens.
                List<string> windows = HostSession.Answering(delegate
                {
                    Assert.True(application.ModifyTask(null, null, "Main", "EVENT"));
                    Assert.True(application.ModifyTask(null, null, "Main", "SYSTEM"));
                    Assert.True(application.ModifyTask(null, null, "Main", "DEFAULT"));
                    // Periodic is refused with false, while EVENT, SYSTEM and DEFAULT above are
                    // accepted.
                    Assert.False(application.ModifyTask(null, null, "Main", "Periodic"));
                }, delegate(Form form) { form.Close(); });
                Assert.Equal(new List<string> { ProjectManagerText.ErrorChange }, windows);
            }
            finally
            {
                observer.Unregister();
                application.CloseProject();
            }
        }

        [Fact]
        public void TheReassignDialogNamesBackgroundAsEmptyAndNewTasksByTheirMultiprogType()
        {
            // Of these three devices the dialog lists only two rows, as asserted below. Card1 and
            // Axis1, the two with task Fast, are the ones that appear later in the change list.
            List<IDeviceTask> devices = new List<IDeviceTask>
            {
                new DeviceTask(1, DeviceTypeWithTaskAssignment.Module, "Fast", "CARD-1", "Card1", new List<string> { "iMO1" }),
                new DeviceTask(257, DeviceTypeWithTaskAssignment.MECHATROLINK_II_AXIS, "Fast", "SERVO-1", "Axis1", new List<string>()),
                new DeviceTask(2, DeviceTypeWithTaskAssignment.Module, "Slow", "CARD-1", "Card2", new List<string>()),
            };
            // Background maps to an empty type, matching the empty task name that GetChangeList
            // reports for a device moved to it.
            Dictionary<string, string> tasks = new Dictionary<string, string> { { "Fast", "CYCLIC" }, { "Slow", "CYCLIC" }, { ProjectManagerText.TaskOptionBackground, "" } };
            IoTaskDialog dialog = new IoTaskDialog("Fast", "", devices, tasks, new List<string> { ProjectOptionTypes.Task.Dialog.Cyclic, ProjectOptionTypes.Task.Dialog.Event });
            ListView list = (ListView)dialog.Controls.Find("devices", true)[0];
            ComboBox task = (ComboBox)dialog.Controls.Find("task", true)[0];
            Button ok = (Button)dialog.Controls.Find("ok", true)[0];

            Assert.Equal(2, list.Items.Count);
            // Choosing a task while a row is selected assigns it to that row. Here Card1 gets
            // background, and then Axis1 alone gets a new task.
            list.Items[0].Selected = true;
            task.SelectedItem = ProjectManagerText.TaskOptionBackground;
            list.Items[0].Selected = false;
            list.Items[1].Selected = true;
            task.SelectedItem = ProjectManagerText.TaskOptionNew;
            // OK stays disabled while the new task has no name, and also when the name is Slow,
            // which is already a key in the task table.
            Assert.False(ok.Enabled);
            dialog.Controls.Find("newTaskName", true)[0].Text = "Slow";
            Assert.False(ok.Enabled);
            dialog.Controls.Find("newTaskName", true)[0].Text = "Fast_2";
            ((ComboBox)dialog.Controls.Find("newTaskType", true)[0]).SelectedItem = ProjectOptionTypes.Task.Dialog.Event;
            Assert.True(ok.Enabled);

            // Card1 maps to the empty string because background is written as empty. Axis1 maps to
            // the new task's name.
            Assert.Equal(new Dictionary<string, string> { { "Card1", "" }, { "Axis1", "Fast_2" } }, dialog.GetChangeList());
            NewTask newTask = Assert.Single(dialog.GetNewTaskList());
            Assert.Equal("Fast_2", newTask.Name);
            // The dialog's Event entry comes out as EVENT, the same type string that ModifyTask
            // accepts in the first test.
            Assert.Equal("EVENT", newTask.Type);
        }

        [Fact]
        public void TaskDataKeepsTheDeviceTypeNamesOfBothWriters()
        {
            string folder = HostSession.NewFolder();
            // The ConfigFilesDirectory is created by hand because taskdata.xml is written into it
            // before any add-in code runs.
            ControllerResource resource = new ControllerResource("Configuration", "Resource", 1, 1, folder);
            Directory.CreateDirectory(resource.ConfigFilesDirectory);
            string taskData = Path.Combine(resource.ConfigFilesDirectory, "taskdata.xml");
            // There are two devices: a MECHATROLINK_II_AXIS with an ioGroup, and a Module whose
            // partName is empty.
            File.WriteAllText(taskData, "<tasks><task><name>Fast</name>"
                + "<device><deviceType>MECHATROLINK_II_AXIS</deviceType><id>257</id><partNum>SERVO-1</partNum><partName>AXIS1</partName><ioGroup>AX257</ioGroup></device>"
                + "<device><deviceType>Module</deviceType><id>1</id><partNum>CARD-1</partNum><partName></partName></device></task></tasks>");

            List<IDeviceTask> devices = DeviceTaskFactory.GetDeviceTaskList(resource.ConfigFilesDirectory);
            Assert.Equal(DeviceTypeWithTaskAssignment.MECHATROLINK_II_AXIS, devices[0].DeviceType);
            // With an empty partName, the PartName that is read back joins partNum and id with " -
            // ", giving "CARD-1 - 1".
            Assert.Equal("CARD-1 - 1", devices[1].PartName);
            ((DeviceTask)devices[0]).TaskName = "";
            // This rewrites taskdata.xml in ConfigFilesDirectory, and the last assertion shows it
            // also leaves a taskdata.xml in TempFilesDirectory.
            ConfigFileGenerator.GenerateTaskFile(devices, resource);

            List<IDeviceTask> again = DeviceTaskFactory.GetDeviceTaskList(resource.ConfigFilesDirectory);
            Assert.Equal("", again[0].TaskName);
            Assert.Equal(DeviceTypeWithTaskAssignment.MECHATROLINK_II_AXIS, again[0].DeviceType);
            Assert.Equal(DeviceTypeWithTaskAssignment.Module, again[1].DeviceType);
            Assert.True(File.Exists(Path.Combine(resource.TempFilesDirectory, "taskdata.xml")));
        }
    }
}
