// Stand-in for the MULTIPROG IDE host program (multiprog.exe), not MULTIPROG itself.
// Loads an add-in by type name, connects it as MULTIPROG does (OnConnection with the add-in itself as
// AddInInst, OnStartupComplete; at the end OnBeginShutdown, OnDisconnection) and records it in
// "multiprog.addin" beside ADELib.dll for an embedded IDE (ADELib.Application), then plays the IDE through
// ADELib's host methods, one typed command per line on stdin:
//   new <folder> <processorType> [plcType]  make <folder>/<name>.mwt with one configuration and resource
//                                           of an installed processor type (the plc type defaults to the
//                                           one that the installation holds it under), using the newest
//                                           PLCopenPlus library of the installation (bin/PLC/FW_LIB), and,
//                                           if absent, the resource's .set file naming 127.0.0.1 and its
//                                           DataArea.ini from the installation; then open it
//   open <project file> | close             open or close a project
//   command <id>                            click a toolbar button (11: the configuration tool)
//   addtask <name> <type> | deltask <name> | settask <name> <type>   add, delete, retype a task
//   addgroup <name> <task|->                add an input IO group updated by a task (- for the background)
//   download                                start a download of the resource
//   show                                    list the resource's types, tasks and IO groups
//   wait <seconds>                          let time pass (the add-in inserts new tasks after a delay)
//   forms                                   list the open windows (dialogs, message boxes) and their texts
//   set <control> <text>                    in the top window: choose a list row or entry, or type a text
//   click <button>                          in the top window: click a button, by name or text
//   help                                    list these commands
//   quit                                    close the project and shut down (also at the end of input)
// Commands are run on the UI thread; while a modal window is open, the next commands go to it.
// Usage: mono multiprog.exe [/express] <add-in assembly> <add-in type>
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using ADELib;
using WinForms = System.Windows.Forms;

namespace Multiprog.Host
{
    /// <summary>
    /// The stand-in IDE host program.
    /// </summary>
    public static class Program
    {
        private static ADELib.Application application_;
        private static IAdeAddIn addIn_;
        private static Control marshal_;

        [STAThread]
        public static int Main(string[] args)
        {
            List<string> arguments = new List<string>(args);
            arguments.Remove("/express");
            if (arguments.Count != 2)
            {
                Console.Error.WriteLine("usage: multiprog.exe [/express] <add-in assembly> <add-in type>");
                return 2;
            }

            System.Diagnostics.Trace.Listeners.Add(new System.Diagnostics.ConsoleTraceListener(true));
            application_ = new ADELib.Application();
            addIn_ = (IAdeAddIn)Activator.CreateInstance(Assembly.LoadFrom(arguments[0]).GetType(arguments[1], true));
            Array custom = new object[0];
            addIn_.OnConnection(application_, AdeConnectMode.adeConnectModeStartup, addIn_, ref custom);
            addIn_.OnStartupComplete(ref custom);
            File.WriteAllText(AddInRecord, Path.GetFullPath(arguments[0]) + "\n" + System.Diagnostics.Process.GetCurrentProcess().Id + "\n" + arguments[1] + "\n");
            Console.WriteLine("add-in " + arguments[1] + " connected; toolbar commands: " + string.Join(" ", application_.GetCommandIds()));

            marshal_ = new Control();
            marshal_.CreateControl();
            IntPtr handle = marshal_.Handle;
            Thread reader = new Thread(ReadCommands);
            reader.IsBackground = true;
            reader.Start();
            WinForms.Application.Run();
            return 0;
        }

        /// <summary>
        /// Hands the input lines to the UI thread one at a time: the next when the last is done, or when it
        /// has opened a modal window (then the next lines go to that window).
        /// </summary>
        private static void ReadCommands()
        {
            string line;
            while ((line = Console.In.ReadLine()) != null && line.Trim() != "quit")
            {
                int windows = WinForms.Application.OpenForms.Count;
                IAsyncResult result = marshal_.BeginInvoke(new Action<string>(Run), line);
                while (!result.IsCompleted && WinForms.Application.OpenForms.Count <= windows)
                {
                    Thread.Sleep(20);
                }
            }

            marshal_.BeginInvoke(new Action<string>(Run), "quit");
        }

        private static void Run(string line)
        {
            string[] word = line.Trim().Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
            if (word.Length == 0 || word[0].StartsWith("#"))
            {
                return;
            }

            Console.WriteLine("> " + line.Trim());
            try
            {
                switch (word[0])
                {
                    case "new":
                        application_.OpenProject(NewProject(word[1], word[2], word.Length > 3 ? word[3] : null), AdeConfirmRule.adeConfirmNone);
                        Console.WriteLine(application_.IsProjectOpen() ? "opened " + application_.ActiveProject.FullName : "not opened");
                        break;
                    case "open":
                        application_.OpenProject(word[1], AdeConfirmRule.adeConfirmNone);
                        Console.WriteLine(application_.IsProjectOpen() ? "opened " + application_.ActiveProject.FullName : "not opened");
                        break;
                    case "close":
                        Console.WriteLine(application_.CloseProject() ? "closed" : "close cancelled");
                        break;
                    case "command":
                        Console.WriteLine(application_.ExecuteCommand(int.Parse(word[1])) ? "command executed" : "command not available");
                        break;
                    case "addtask":
                        Console.WriteLine(application_.AddTask(null, null, word[1], word[2]) != null ? "task added" : "task add cancelled");
                        break;
                    case "deltask":
                        Console.WriteLine(application_.DeleteTask(null, null, word[1]) ? "task deleted" : "task delete cancelled");
                        break;
                    case "settask":
                        Console.WriteLine(application_.ModifyTask(null, null, word[1], word[2]) ? "task changed" : "task change refused");
                        break;
                    case "addgroup":
                        Resource().IoGroups.Create(word[1], AdeIoGroupAccessType.adeIgatInput, 2, "", null, word[2] == "-" ? "" : word[2], -1, "",
                                                    AdeIoGroupDataType.iotype_BYTE, 0, 0, 0, 0);
                        Console.WriteLine("IO group added");
                        break;
                    case "download":
                        Console.WriteLine(application_.StartDownload(null, null) ? "download went ahead" : "download cancelled");
                        break;
                    case "wait":
                        Thread.Sleep((int)(double.Parse(word[1], System.Globalization.CultureInfo.InvariantCulture) * 1000));
                        break;
                    case "show":
                        Console.WriteLine("resource " + Resource().Name + " processorType=" + Resource().ProcessorType
                                          + " plcType=" + application_.ActiveProject.Hardware.Configurations.Item(1).PlcType);
                        foreach (ADELib.Task task in Resource().Tasks)
                        {
                            Console.WriteLine("task " + task.Name + " " + task.Type);
                        }

                        foreach (IoGroup group in Resource().IoGroups)
                        {
                            Console.WriteLine("iogroup " + group.Name + " task=" + group.TaskName);
                        }

                        break;
                    case "forms":
                        foreach (Form form in ToArray(WinForms.Application.OpenForms))
                        {
                            Console.WriteLine("window '" + form.Text + "'" + MessageText(form));
                            ShowControls(form);
                        }

                        break;
                    case "set":
                        Set(Find(TopForm(), word[1]), line.Trim().Substring(line.Trim().IndexOf(word[1]) + word[1].Length).Trim());
                        break;
                    case "click":
                        ((Button)Find(TopForm(), word[1])).PerformClick();
                        break;
                    case "quit":
                        application_.CloseProject();
                        Array custom = new object[0];
                        addIn_.OnBeginShutdown(ref custom);
                        addIn_.OnDisconnection(AdeDisconnectMode.adeDisconnectModeHostShutdown, ref custom);
                        File.Delete(AddInRecord);
                        Console.WriteLine("shut down; toolbar commands left: " + application_.GetCommandIds().Length);
                        Environment.Exit(0);
                        break;
                    case "help":
                        Console.WriteLine("new <folder> <processorType> [plcType] | open <file> | close | command <id> | addtask <name> <type>"
                                          + " | deltask <name> | settask <name> <type> | addgroup <name> <task|-> | download | show"
                                          + " | wait <seconds> | forms | set <control> <text> | click <button> | quit");
                        break;
                    default:
                        Console.WriteLine("unknown command (help lists them)");
                        break;
                }
            }
            catch (Exception e)
            {
                Console.WriteLine("error: " + e.Message);
            }
        }

        /// <summary>
        /// Writes a project file with one configuration and resource of an installed processor type, which uses
        /// the installation's newest PLCopenPlus library, and the resource's .set file and DataArea.ini (the
        /// installation's PLC\&lt;plc type&gt;\&lt;processor&gt;\COPY\DataArea.ini).
        /// </summary>
        private static string NewProject(string folder, string processorType, string plcType)
        {
            string plc = Path.Combine(application_.Path, "PLC");
            string dataArea = null;
            foreach (string plcFolder in Directory.GetDirectories(plc))
            {
                string installed = Path.Combine(plcFolder, processorType, "COPY", "DataArea.ini");
                if (dataArea == null && File.Exists(installed))
                {
                    dataArea = installed;
                    plcType = plcType ?? Path.GetFileName(plcFolder);
                }
            }

            if (dataArea == null)
            {
                throw new ArgumentException("The processor type " + processorType + " is not installed.");
            }

            string[] libraries = Directory.GetDirectories(Path.Combine(plc, "FW_LIB"));
            Array.Sort(libraries);
            folder = Path.GetFullPath(folder);
            string resourceFolder = Path.Combine(folder, "C", "Configuration", "R", "Resource");
            Directory.CreateDirectory(resourceFolder);
            if (!File.Exists(Path.Combine(resourceFolder, "Resource.set")))
            {
                File.WriteAllText(Path.Combine(resourceFolder, "Resource.set"), "[SETTINGS]\n\tCOMPORT: DLL plc\\socomm.dll 127.0.0.1\n");
            }

            if (!File.Exists(Path.Combine(resourceFolder, "DataArea.ini")))
            {
                File.Copy(dataArea, Path.Combine(resourceFolder, "DataArea.ini"));
            }

            string file = Path.Combine(folder, Path.GetFileName(folder) + ".mwt");
            File.WriteAllText(file, "<Project><Libraries><Library fullName=\"PLCopenPlus\" path=\"" + libraries[libraries.Length - 1]
                              + "\" /></Libraries><Hardware><Configuration name=\"Configuration\" plcType=\"" + plcType
                              + "\"><Resource name=\"Resource\" processorType=\"" + processorType + "\" /></Configuration></Hardware></Project>\n");
            return file;
        }

        /// <summary>
        /// Where the host records its add-in for an embedded IDE (see ADELib.Application): beside ADELib.dll.
        /// </summary>
        private static string AddInRecord
        {
            get { return Path.Combine(application_.Path, "multiprog.addin"); }
        }

        private static Resource Resource()
        {
            return application_.ActiveProject.Hardware.Configurations.Item(1).Resources.Item(1);
        }

        private static Form[] ToArray(FormCollection forms)
        {
            Form[] array = new Form[forms.Count];
            ((System.Collections.ICollection)forms).CopyTo(array, 0);
            return array;
        }

        private static Form TopForm()
        {
            Form[] forms = ToArray(WinForms.Application.OpenForms);
            if (forms.Length == 0)
            {
                throw new InvalidOperationException("no window is open");
            }

            return forms[forms.Length - 1];
        }

        /// <summary>
        /// The text of a message box (Mono keeps it in a field of its message box form).
        /// </summary>
        private static string MessageText(Form form)
        {
            FieldInfo field = form.GetType().GetField("msgbox_text", BindingFlags.Instance | BindingFlags.NonPublic);
            return field == null ? "" : ": " + field.GetValue(form);
        }

        private static void ShowControls(Control parent)
        {
            foreach (Control control in parent.Controls)
            {
                if (control is ListView)
                {
                    foreach (ListViewItem item in ((ListView)control).Items)
                    {
                        Console.WriteLine("  " + control.Name + " row: " + item.Text + " | " + (item.SubItems.Count > 1 ? item.SubItems[1].Text : ""));
                    }
                }
                else if (control is ComboBox)
                {
                    List<string> items = new List<string>();
                    foreach (object item in ((ComboBox)control).Items)
                    {
                        items.Add(item.ToString());
                    }

                    Console.WriteLine("  " + control.Name + " = " + control.Text + " (of: " + string.Join(", ", items) + ")");
                }
                else if (control.Name.Length > 0 || control is Label || control is Button)
                {
                    Console.WriteLine("  " + (control.Name.Length > 0 ? control.Name : control.GetType().Name) + " = " + control.Text + (control.Enabled ? "" : " (disabled)"));
                }

                ShowControls(control);
            }
        }

        private static Control Find(Control parent, string nameOrText)
        {
            foreach (Control control in parent.Controls)
            {
                if (string.Equals(control.Name, nameOrText, StringComparison.OrdinalIgnoreCase)
                    || (control is Button && string.Equals(control.Text, nameOrText, StringComparison.OrdinalIgnoreCase)))
                {
                    return control;
                }

                Control found = Find(control, nameOrText);
                if (found != null)
                {
                    return found;
                }
            }

            return null;
        }

        private static void Set(Control control, string text)
        {
            if (control is ListView)
            {
                foreach (ListViewItem item in ((ListView)control).Items)
                {
                    item.Selected = item.Text == text;
                }
            }
            else if (control is ComboBox)
            {
                ((ComboBox)control).SelectedItem = text;
            }
            else
            {
                control.Text = text;
            }
        }
    }
}
