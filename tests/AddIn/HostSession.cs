/*
 * Drives a host program, started under mono from the build folder with the add-in loaded, by
 * writing commands to its standard input and waiting for lines on its output and error. Both
 * streams feed one line list through OnLine, which wakes Expect. Expect scans from a read cursor,
 * so each line is returned at most once, and the constructor waits for "connected" before any Run
 * can be made. Dispose asks the host to quit and kills it if it has not exited within 30 seconds.
 * Static helpers make project folders, register one TCP remoting channel per process to reach the
 * published project manager, and answer windows opened during an action. ClientHandler counts the
 * callbacks it receives.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting.Channels.Tcp;
using System.Runtime.Serialization.Formatters;
using System.Threading;
using System.Windows.Forms;
using Ixbeza.IEC61131.RemoteProject;

namespace Ixbeza.IEC61131.Tests.AddIn
{
    /// <summary>
    /// The stand-in MULTIPROG host (bin/multiprog.exe) with the add-in GaltaDor.ExpressAddIn loaded,
    /// driven through its typed commands.
    /// </summary>
    internal sealed class HostSession : IDisposable
    {
        /// <summary>The build output folder (bin/), which holds the host, the add-in and DefaultConfigSets.</summary>
        public static readonly string Bin = Path.GetDirectoryName(typeof(HostSession).Assembly.Location);

        private readonly Process process_;
        /// <summary>
        /// Every line from both streams, in arrival order. It is locked on itself and is also the
        /// monitor that Expect waits on.
        /// </summary>
        private readonly List<string> lines_ = new List<string>();
        /// <summary>
        /// Index of the first line that Expect has not yet returned. It is read and written only
        /// under the lock on lines_.
        /// </summary>
        private int read_;

        public HostSession(bool express = false)
        {
            // The /express switch goes before the add-in arguments, and only when express is true.
            ProcessStartInfo info = new ProcessStartInfo("mono", "multiprog.exe " + (express ? "/express " : "") + "GaltaDor.dll GaltaDor.ExpressAddIn");
            info.WorkingDirectory = Bin;
            info.UseShellExecute = false;
            info.RedirectStandardInput = true;
            info.RedirectStandardOutput = true;
            info.RedirectStandardError = true;
            // MONO_IOMAP=all makes mono map file paths regardless of letter case and directory
            // separator.
            info.EnvironmentVariables["MONO_IOMAP"] = "all";
            process_ = Process.Start(info);
            // Handlers are attached before BeginOutputReadLine and BeginErrorReadLine start
            // reading, so no early line reaches an unsubscribed event.
            process_.OutputDataReceived += OnLine;
            process_.ErrorDataReceived += OnLine;
            process_.BeginOutputReadLine();
            process_.BeginErrorReadLine();
            // This blocks until a line containing "connected" arrives, or throws TimeoutException
            // after 60 seconds or when the host exits.
            Expect("connected");
        }

        /// <summary>
        /// Types a command and returns the host's lines up to the first that contains <paramref name="until"/>.
        /// </summary>
        public string Run(string command, string until)
        {
            process_.StandardInput.WriteLine(command);
            // Flushing sends the command now rather than when the writer's buffer fills.
            process_.StandardInput.Flush();
            return Expect(until);
        }

        private string Expect(string text)
        {
            // The deadline is fixed once, so wakeups from new lines do not extend the 60 seconds.
            DateTime end = DateTime.Now.AddSeconds(60);
            lock (lines_)
            {
                while (true)
                {
                    for (int i = read_; i < lines_.Count; i++)
                    {
                        if (lines_[i].Contains(text))
                        {
                            string output = string.Join("\n", lines_.GetRange(read_, i + 1 - read_));
                            read_ = i + 1;
                            return output;
                        }
                    }

                    // The exit check comes after the scan, so a match printed just before the host
                    // exited is still found. The exception carries all unread lines.
                    if (DateTime.Now > end || process_.HasExited)
                    {
                        throw new TimeoutException("The host did not print '" + text + "':\n" + string.Join("\n", lines_.GetRange(read_, lines_.Count - read_)));
                    }

                    // Wait releases the lock so OnLine can add lines. The 200 ms limit lets the
                    // deadline and exit check run even when no line arrives.
                    Monitor.Wait(lines_, 200);
                }
            }
        }

        private void OnLine(object sender, DataReceivedEventArgs e)
        {
            // Null Data marks the end of a stream and is not stored.
            if (e.Data != null)
            {
                lock (lines_)
                {
                    lines_.Add(e.Data);
                    // PulseAll wakes any Expect blocked in Monitor.Wait so it rescans the list.
                    Monitor.PulseAll(lines_);
                }
            }
        }

        public void Dispose()
        {
            // Writing quit can throw IOException once the host has closed its input. The exception
            // is ignored so the wait below still runs.
            try
            {
                process_.StandardInput.WriteLine("quit");
                process_.StandardInput.Close();
            }
            catch (IOException)
            {
            }

            // If the host has not exited 30 seconds after quit, it is killed.
            if (!process_.WaitForExit(30000))
            {
                process_.Kill();
            }
        }

        /// <summary>
        /// A new empty folder for a project.
        /// </summary>
        public static string NewFolder()
        {
            // The GUID makes the parent folder unique, while the project folder itself is always
            // named Demo.
            string folder = Path.Combine(Path.GetTempPath(), "ixbeza-addin-" + Guid.NewGuid().ToString("N"), "Demo");
            Directory.CreateDirectory(folder);
            return folder;
        }

        /// <summary>
        /// The ConfigFiles folder of the project's only resource.
        /// </summary>
        public static string ConfigFiles(string folder)
        {
            // This path fits only a configuration named Configuration holding a resource named
            // Resource, the names used in the tests' project files.
            return Path.Combine(folder, "C", "Configuration", "R", "Resource", "ConfigFiles");
        }

        /// <summary>
        /// Connects, as the configuration tool does, to the project manager that the add-in publishes.
        /// </summary>
        public static IRemoteProjectManager Connect()
        {
            // A channel can be registered only once per process, so the lock and flag make later
            // calls skip straight to GetObject.
            lock (channelLock_)
            {
                if (!clientChannel_)
                {
                    IDictionary properties = new Hashtable();
                    properties["name"] = "addin-tests";
                    // Port 0 lets the system choose a free port. The channel also listens, so the
                    // other side can call back into objects such as ClientHandler.
                    properties["port"] = 0;
                    properties["bindTo"] = "127.0.0.1";
                    properties["machineName"] = "127.0.0.1";
                    BinaryServerFormatterSinkProvider server = new BinaryServerFormatterSinkProvider();
                    // Full type filtering lets .NET Remoting deserialize object references, such
                    // as callback handlers, that arrive from the other side.
                    server.TypeFilterLevel = TypeFilterLevel.Full;
                    ChannelServices.RegisterChannel(new TcpChannel(properties, new BinaryClientFormatterSinkProvider(), server), false);
                    clientChannel_ = true;
                }
            }

            // GetObject only builds a proxy for the Url, so no connection is made until a member
            // of the proxy is called.
            return (IRemoteProjectManager)Activator.GetObject(typeof(IRemoteProjectManager), GalroDex.RemoteServer.Url);
        }

        /// <summary>
        /// Runs an action on this thread and, while it runs, hands each window that it opens to <paramref name="answer"/>.
        /// Returns the windows' captions.
        /// </summary>
        public static List<string> Answering(Action action, Action<Form> answer)
        {
            List<string> captions = new List<string>();
            // A Windows Forms timer ticks through this thread's message loop, so windows are
            // answered only while the action pumps messages, as a modal dialog does.
            System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer();
            timer.Interval = 100;
            timer.Tick += delegate
            {
                // The open forms are copied first because answer may close one, which would change
                // OpenForms in the middle of the loop.
                Form[] forms = new Form[Application.OpenForms.Count];
                ((ICollection)Application.OpenForms).CopyTo(forms, 0);
                foreach (Form form in forms)
                {
                    // A form still open on the next tick is recorded and answered again, so its
                    // caption can appear more than once.
                    captions.Add(form.Text);
                    answer(form);
                }
            };
            timer.Start();
            try
            {
                action();
            }
            finally
            {
                timer.Stop();
                timer.Dispose();
            }

            return captions;
        }

        private static readonly object channelLock_ = new object();
        private static bool clientChannel_;
    }

    /// <summary>
    /// The configuration tool's side of the callbacks: counts what the add-in tells.
    /// </summary>
    internal sealed class ClientHandler : MarshalByRefObject, IClientMessageHandler
    {
        /// <summary>
        /// These are fields so that Interlocked can take them by reference, because remoting
        /// callbacks can arrive on other threads.
        /// </summary>
        public int TaskListChanged;
        public int ConfigChanged;

        public void SetTaskListChanged()
        {
            Interlocked.Increment(ref TaskListChanged);
        }

        public void SetConfigChanged()
        {
            Interlocked.Increment(ref ConfigChanged);
        }

        /// <summary>
        /// A null lease means remoting never expires this object, so callbacks keep reaching it for
        /// as long as the test runs.
        /// </summary>
        public override object InitializeLifetimeService()
        {
            return null;
        }
    }
}
