// Stands in for the motion controller (a device, not rebuilt here): its state (firmware model and version, function library version,
// axes, IO, alarms, files, clock), and the RMI services that answer from it.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Threading;
using System.Xml;

namespace Ixbeza.IEC61131.Stubs.Controller
{
    /// <summary>One servo axis: power, enable, position and its drive parameters (RAM and permanent).</summary>
    public class AxisState
    {
        public string Name;
        public bool Power = true, Enabled, Moving;
        public double Position, Velocity;
        public int MoveId;
        public Dictionary<ulong, ulong> Ram = new Dictionary<ulong, ulong> { { 256, 40 }, { 528, 100000 } };
        public Dictionary<ulong, ulong> Perm = new Dictionary<ulong, ulong> { { 256, 40 }, { 528, 100000 } };
    }

    /// <summary>A data log set up by the Logger service.</summary>
    public class LogState
    {
        public string Source;
        public ulong Records;
        public bool Started;
        public List<string> Samples = new List<string>();
    }

    /// <summary>The controller: its state and the RMI requests it answers (one method per service message).</summary>
    public partial class Device
    {
        public static readonly CultureInfo Inv = CultureInfo.InvariantCulture;
        public const string InUse = "One or more axes are in use by another group";

        public string Version = "1.1.3.4";

        /// <summary>The version of the function library, which the served fbLib/PLCopenPlus.xml gives.</summary>
        public string Library
        {
            get { return library_; }
            set
            {
                library_ = value;
                Put("fbLib/PLCopenPlus.xml", "<library><name>PLCopenPlus</name><version>" + value + "</version></library>");
            }
        }

        /// <summary>The firmware model, which the served configfiles/disco/hardware.xml gives with the firmware version (set it after Version).</summary>
        public string Model
        {
            get { return model_; }
            set
            {
                model_ = value;
                Put("configfiles/disco/hardware.xml", "<controllerConfig><hardware><controller><firmware><model>" + value + "</model><version>" + Version
                    + "</version></firmware></controller>" + AxisList + "</hardware></controllerConfig>");
            }
        }

        /// <summary>The axes as the disco files list them.</summary>
        string AxisList
        {
            get { return string.Concat(Axes.Keys.Select(a => "<axis><name>" + a + "</name></axis>")); }
        }

        public readonly Dictionary<string, AxisState> Axes = new Dictionary<string, AxisState>();
        public readonly Dictionary<ulong, ulong> Digital = new Dictionary<ulong, ulong> { { 1, 0 }, { 2, 0 } };
        public readonly Dictionary<ulong, double> Analog = new Dictionary<ulong, double> { { 3, 0 }, { 4, 0 } };
        public readonly List<KeyValuePair<int, string>> Alarms = new List<KeyValuePair<int, string>>();
        public readonly List<string> AlarmHistory = new List<string>();
        public readonly Dictionary<string, byte[]> Files = new Dictionary<string, byte[]>();
        public readonly HashSet<string> ConfigDirs = new HashSet<string> { "startup", "default", "disco" };
        public readonly Dictionary<ulong, LogState> Logs = new Dictionary<ulong, LogState>();
        public readonly Dictionary<string, string>[] Ip = { new Dictionary<string, string>(), new Dictionary<string, string>() };
        public readonly List<Session> Sessions = new List<Session>();
        TimeSpan clockOffset_;
        string library_, model_;
        string currentDir_ = "startup";
        ulong nextSeg_ = 1, nextLog_ = 1;

        // IO list: id -> (type, mask); type 0 = digital out, 1 = digital in, 2 = analog out, 3 = analog in. Inputs are wired to the outputs.
        static readonly ulong[,] ioList_ = { { 1, 0, 0xFFFF }, { 2, 1, 0xFFFF }, { 3, 2, 0 }, { 4, 3, 0 } };

        public Device()
        {
            foreach (string name in new[] { "Axis1", "Axis2" })
                Axes[name] = new AxisState { Name = name };
            // Axis2's drive reports a power fault at start-up; resetServoNet brings the servo net back.
            Axes["Axis2"].Power = false;
            RaiseAlarm(0x3010, "Axis2");
            foreach (var ip in Ip)
            {
                ip["IPAddress"] = "127.0.0.1"; ip["SubnetMask"] = "255.0.0.0"; ip["Hostname"] = "controller"; ip["Gateway"] = "0.0.0.0";
            }
            Library = "2.1.0";
            Model = "MP2300Siec";
            Put("configfiles/disco/axis.xml", "<controllerConfig><axisList>" + AxisList + "</axisList></controllerConfig>");
            Put("configfiles/disco/io.xml", "<controllerConfig><ioList>" + string.Concat(Digital.Keys.Concat(Analog.Keys).Select(id => "<io><id>" + id + "</id></io>")) + "</ioList></controllerConfig>");
        }

        public void Put(string path, string text) { lock (Files) Files[path] = Encoding.UTF8.GetBytes(text); }

        /// <summary>Raises an alarm on the controller (a drive fault, a lost connection ...): it is active and goes to the history.</summary>
        public void RaiseAlarm(int code, string source)
        {
            lock (Alarms)
            {
                Alarms.Add(new KeyValuePair<int, string>(code, source));
                AlarmHistory.Add(string.Format("<alarmRecord><code>{0:X8}</code><source>{1}</source><timestamp>{2:yyyy-MM-ddTHH:mm:ss}</timestamp></alarmRecord>", code, source, Now));
            }
            Publish("Alarm", "", AlarmXml(code, source));
        }

        DateTime Now { get { return DateTime.Now + clockOffset_; } }

        static string AlarmXml(int code, string src) { return "<alarmCode>" + code + "</alarmCode><alarmSrc>" + src + "</alarmSrc>"; }

        static string E(string name, object value)
        {
            return "<" + name + ">" + SecurityElementEscape(Convert.ToString(value, Inv)) + "</" + name + ">";
        }

        static string SecurityElementEscape(string s) { return System.Security.SecurityElement.Escape(s) ?? ""; }

        static string Bool(object v) { return v.ToString().ToLowerInvariant(); }

        /// <summary>Sends an event to every connection that subscribed to it (key: event name without "Event", then "/" and its id).</summary>
        public void Publish(string eventName, string id, string content)
        {
            string key = Key(eventName, id);
            Session[] to;
            lock (Sessions) to = Sessions.Where(s => { lock (s.Subscriptions) return s.Subscriptions.Contains(key); }).ToArray();
            foreach (Session s in to)
                s.Send(0, eventName, "<" + eventName + ">" + content + "</" + eventName + ">");
        }

        static string Key(string eventName, string id)
        {
            return (eventName.EndsWith("Event") ? eventName.Substring(0, eventName.Length - 5) : eventName) + "/" + id;
        }

        AxisState Axis(string name)
        {
            AxisState a;
            if (name == null || !Axes.TryGetValue(name, out a))
                throw new Exception("Unknown axis: " + name);
            return a;
        }

        string AxisStatus(AxisState a)
        {
            return E("enabled", Bool(a.Enabled)) + E("fault", "false") + E("warning", "false") + E("moving", Bool(a.Moving)) + E("power", Bool(a.Power))
                + E("onTarget", Bool(!a.Moving)) + E("motionDone", Bool(!a.Moving)) + E("cmdReady", Bool(a.Enabled && !a.Moving));
        }

        void PublishStatus(AxisState a) { Publish("AxisStatusEvent", a.Name, E("axis", a.Name) + "<status>" + AxisStatus(a) + "</status>"); }

        string AxisData(AxisState a)
        {
            // This stub reports a following error of 0 at all times. It reports a torque of 12.5
            // whenever the axis moves and 0 otherwise. A real drive gives these values from its
            // own measurement, so they are not fixed.
            return E("pos", a.Position) + E("vel", a.Velocity) + E("posErr", 0) + E("trq", a.Moving ? 12.5 : 0);
        }

        static ulong U(string s) { return ulong.Parse(s, Inv); }

        static double D(string s) { return double.Parse(s, Inv); }

        static string Canon(string path)
        {
            if (path.StartsWith("/flash/user/")) return "user/" + path.Substring(12);
            if (path.StartsWith("/ramdisk/user/data/")) return "tempData/" + path.Substring(19);
            return path.TrimStart('/');
        }

        /// <summary>Answers one request: returns the reply element, or null for an AckReply. An exception becomes a MessageError.</summary>
        public string Handle(Session session, string service, XmlElement m, List<Action> after)
        {
            Func<string, string> v = name => { XmlNode n = m[name]; return n == null ? null : n.InnerText.Trim(); };
            Func<string, string[]> all = name => m.ChildNodes.OfType<XmlElement>().Where(x => x.Name == name).Select(x => x.InnerText.Trim()).ToArray();
            string method = m.Name;

            if (method.StartsWith("subscribe") || method.StartsWith("unsubscribe"))
            {
                bool on = method.StartsWith("subscribe");
                string key = Key(method.Substring(on ? 9 : 11), v("axisName") ?? v("axisGroup") ?? v("id") ?? v("logID") ?? "");
                lock (session.Subscriptions)
                    if (on) session.Subscriptions.Add(key); else session.Subscriptions.Remove(key);
                if (on && key == "Memory/")
                    after.Add(() => Publish("MemoryEvent", "", E("bytesFree", BytesFree) + E("maxBlockSize", BytesFree / 2)));
                return null;
            }

            switch (service + "." + method)
            {
                // System, diagnostics, clock and IP settings
                case "SystemManager.getVersion": return "<getVersionReply>" + E("version", Version) + "</getVersionReply>";
                case "SystemManager.ping": return "<pingReply>" + E("pong", "I am alive.") + "</pingReply>";
                case "SystemManager.reboot":
                    // The settings for "after reboot" take effect, and every connection drops.
                    foreach (var kv in Ip[1]) Ip[0][kv.Key] = kv.Value;
                    after.Add(() => { lock (Sessions) foreach (Session s in Sessions.ToArray()) s.Close(); });
                    return null;
                case "Diagnostics.getTotalMemorySize": return "<getTotalMemorySizeReply>" + E("totalMemory", TotalMemory) + "</getTotalMemorySizeReply>";
                case "Diagnostics.getBytesFree": return "<getBytesFreeReply>" + E("bytesFree", BytesFree) + "</getBytesFreeReply>";
                case "Diagnostics.getFSTotalMemory": return "<getFSTotalMemoryReply>" + E("totalMemory", FlashSize) + "</getFSTotalMemoryReply>";
                case "Diagnostics.getFSBytesFree": return "<getFSBytesFreeReply>" + E("bytesFree", FlashSize - StoredBytes) + "</getFSBytesFreeReply>";
                case "TimeOfDayClock.getDate": return "<getDateReply><date>" + E("year", Now.Year) + E("month", Now.Month) + E("day", Now.Day) + "</date></getDateReply>";
                case "TimeOfDayClock.getTime": return "<getTimeReply><time>" + E("hour", Now.Hour) + E("minute", Now.Minute) + E("second", Now.Second) + "</time></getTimeReply>";
                case "TimeOfDayClock.setDate":
                {
                    XmlElement d = m["date"];
                    DateTime now = Now, set = new DateTime(int.Parse(d["year"].InnerText), int.Parse(d["month"].InnerText), int.Parse(d["day"].InnerText)) + now.TimeOfDay;
                    clockOffset_ += set - now;
                    return null;
                }
                case "TimeOfDayClock.setTime":
                {
                    XmlElement t = m["time"];
                    DateTime now = Now, set = now.Date + new TimeSpan(int.Parse(t["hour"].InnerText), int.Parse(t["minute"].InnerText), int.Parse(t["second"].InnerText));
                    clockOffset_ += set - now;
                    return null;
                }
                case "IPSettings.getIPAddress":
                case "IPSettings.getSubnetMask":
                case "IPSettings.getHostname":
                case "IPSettings.getGateway":
                {
                    string what = method.Substring(3), field = new Dictionary<string, string> { { "IPAddress", "ipAddr" }, { "SubnetMask", "subnetMask" }, { "Hostname", "hostname" }, { "Gateway", "gateway" } }[what];
                    int target = int.Parse(v("target") ?? "0");
                    string value = target == 0 && what == "IPAddress" ? session.LocalAddress : Ip[target][what];
                    return "<" + method + "Reply>" + E(field, value) + "</" + method + "Reply>";
                }
                case "IPSettings.setIPAddress": Ip[int.Parse(v("target"))]["IPAddress"] = System.Net.IPAddress.Parse(v("ipAddr")).ToString(); return null;
                case "IPSettings.setSubnetMask": Ip[int.Parse(v("target"))]["SubnetMask"] = System.Net.IPAddress.Parse(v("subnetMask")).ToString(); return null;
                case "IPSettings.setHostname": Ip[int.Parse(v("target"))]["Hostname"] = v("hostname"); return null;
                case "IPSettings.setGateway": Ip[int.Parse(v("target"))]["Gateway"] = System.Net.IPAddress.Parse(v("gateway")).ToString(); return null;

                // Axes
                case "AxisManager.getAxes": return "<getAxesReply>" + string.Concat(Axes.Keys.Select(a => E("axisName", a))) + "</getAxesReply>";
                case "AxisManager.getMaxAxisCount": return "<getMaxAxisCountReply>" + E("count", 16) + "</getMaxAxisCountReply>";
                case "Axis.getAxisStatus": return "<getAxisStatusReply><axisStatus>" + AxisStatus(Axis(v("axis"))) + "</axisStatus></getAxisStatusReply>";
                case "Axis.getData": return "<getDataReply><axisData>" + AxisData(Axis(v("axis"))) + "</axisData></getDataReply>";
                case "Axis.enable":
                case "Axis.disable":
                {
                    AxisState a = Axis(v("axes"));
                    bool enable = method == "enable";
                    if (enable && !a.Power) throw new Exception("Servo has no power: " + a.Name);
                    if (!enable && a.Moving) throw new Exception(InUse);
                    // The servo takes a moment to switch on or off.
                    after.Add(() => new Timer(_ => { a.Enabled = enable; PublishStatus(a); }, null, 100, Timeout.Infinite));
                    return null;
                }
                case "Axis.initializeAbsEncoder": Axis(v("axis")).Position = 0; return null;
                case "Axis.readDriveParam":
                {
                    ulong val;
                    if (!Axis(v("axis")).Ram.TryGetValue(U(v("paramID")), out val)) throw new Exception("Unknown drive parameter " + v("paramID"));
                    return "<readDriveParamReply>" + E("paramVal", val) + "</readDriveParamReply>";
                }
                case "Axis.writeDriveParam":
                case "Axis.writePermanentDriveParam":
                {
                    AxisState a = Axis(v("axis"));
                    ulong id = U(v("paramID")), val = U(v("paramVal"));
                    a.Ram[id] = val;
                    if (method == "writePermanentDriveParam") a.Perm[id] = val;
                    return null;
                }
                case "DriveParam.createCurrentParamFiles":
                {
                    string[] axes = all("axis"), files = all("paramFileName");
                    for (int i = 0; i < axes.Length; i++)
                        Put(Canon(files[i]), "<drive><driveParameters>" + string.Concat(Axis(axes[i]).Ram.Select(p => "<param>" + E("pn", p.Key) + E("value", p.Value) + E("type", p.Value > 0xFFFF ? "uint32" : "uint16") + "</param>")) + "</driveParameters></drive>");
                    return null;
                }
                case "DriveParam.applyParamFiles":
                {
                    string[] axes = all("axis"), files = all("paramFileName");
                    bool permanent = v("permanent") == "true";
                    for (int i = 0; i < axes.Length; i++)
                    {
                        byte[] data;
                        lock (Files) if (!Files.TryGetValue(Canon(files[i]), out data)) throw new Exception("File not found: " + files[i]);
                        XmlDocument doc = new XmlDocument();
                        doc.LoadXml(Encoding.UTF8.GetString(data));
                        foreach (XmlElement p in doc.SelectNodes("//param"))
                        {
                            Axis(axes[i]).Ram[U(p["pn"].InnerText)] = U(p["value"].InnerText);
                            if (permanent) Axis(axes[i]).Perm[U(p["pn"].InnerText)] = U(p["value"].InnerText);
                        }
                    }
                    return null;
                }

                // Motion
                case "LinearMove.moveLinear":
                {
                    AxisState a = Axis(v("axisGroup"));
                    return "<moveLinearReply>" + E("segID", StartMove(a, D(all("pos")[0]), Math.Abs(D(all("pos")[0]) - a.Position), D(v("vel")), after)) + "</moveLinearReply>";
                }
                case "RotaryMove.moveRotary":
                {
                    AxisState a = Axis(v("axisGroup"));
                    double target = D(v("pos")), distance = 360.0 * int.Parse(v("nRevs")) + Math.Abs(target - a.Position % 360.0);
                    return "<moveRotaryReply>" + E("segID", StartMove(a, target, distance, D(v("vel")), after)) + "</moveRotaryReply>";
                }
                case "AxisGroup.abort": Axis(v("axisGroup")).MoveId++; return null;

                // Alarms
                case "AlarmManager.getAlarms":
                    lock (Alarms) return "<getAlarmsReply>" + string.Concat(Alarms.Select(al => "<alarm>" + AlarmXml(al.Key, al.Value) + "</alarm>")) + "</getAlarmsReply>";
                case "AlarmManager.clearAllAlarms":
                case "AlarmManager.resetServoNet":
                {
                    KeyValuePair<int, string>[] cleared;
                    lock (Alarms) { cleared = Alarms.ToArray(); Alarms.Clear(); }
                    after.Add(() => { foreach (var al in cleared) Publish("AlarmCleared", "", AlarmXml(al.Key, al.Value)); });
                    if (method == "resetServoNet")
                        foreach (AxisState a in Axes.Values) a.Power = true;
                    return null;
                }

                // Data logs
                case "Logger.setupLog":
                {
                    ulong id = nextLog_++;
                    Logs[id] = new LogState { Source = m["logItem"]["source"].InnerText, Records = U(m["logInfo"]["nRecords"].InnerText) };
                    return "<setupLogReply>" + E("logID", id) + "</setupLogReply>";
                }
                case "Logger.startLogging": Log(v("logID")).Started = true; return null;
                case "Logger.stopLogging":
                {
                    LogState log = Log(v("logID"));
                    log.Started = false;
                    after.Add(() => Publish("LogEvent", v("logID"), E("logID", v("logID")) + E("evtCode", 1)));
                    return null;
                }
                case "Logger.saveLog":
                {
                    LogState log = Log(v("logID"));
                    lock (log) Put("logs/" + v("logFile"), "t fp cp ep fv ev cv ft\n" + string.Join("\n", log.Samples) + "\n");
                    return null;
                }
                case "Logger.deleteLog": Log(v("logID")); Logs.Remove(U(v("logID"))); return null;

                // IO
                case "IOManager.getIOList":
                {
                    var sb = new StringBuilder("<getIOListReply>");
                    for (int i = 0; i < ioList_.GetLength(0); i++)
                        sb.Append("<io>" + E("id", ioList_[i, 0]) + E("type", ioList_[i, 1]) + E("mask", ioList_[i, 2]) + "</io>");
                    return sb + "</getIOListReply>";
                }
                case "LogicalOutput.read": return "<readReply>" + E("val", Digital[Io(v("id"), 0)]) + "</readReply>";
                case "LogicalInput.read": return "<readReply>" + E("val", Digital[Io(v("id"), 1)]) + "</readReply>";
                case "LogicalOutput.write":
                {
                    ulong id = Io(v("id"), 0), mask = U(v("mask")), old = Digital[id], val = (old & ~mask) | (U(v("val")) & mask);
                    Digital[id] = Digital[id + 1] = val;
                    if (val != old)
                        after.Add(() =>
                        {
                            Publish("OutputEvent", id.ToString(), E("id", id) + E("val", val) + E("mask", old ^ val));
                            Publish("InputEvent", (id + 1).ToString(), E("id", id + 1) + E("val", val) + E("mask", old ^ val));
                        });
                    return null;
                }
                case "AnalogOutput.readAnalogOutput": return "<readAnalogOutputReply>" + E("val", Analog[Io(v("id"), 2)]) + "</readAnalogOutputReply>";
                case "AnalogInput.readAnalogInput": return "<readAnalogInputReply>" + E("val", Analog[Io(v("id"), 3)]) + "</readAnalogInputReply>";
                case "AnalogOutput.writeAnalogOutput":
                {
                    ulong id = Io(v("id"), 2);
                    double val = D(v("val"));
                    Analog[id] = Analog[id + 1] = val;
                    after.Add(() =>
                    {
                        Publish("AnalogOutputEvent", id.ToString(), E("id", id) + E("val", val));
                        Publish("AnalogInputEvent", (id + 1).ToString(), E("id", id + 1) + E("val", val));
                    });
                    return null;
                }

                // Config directories (configfiles/<dir>/)
                case "ConfigManager.verifyDir": return "<verifyDirReply>" + E("isDirectory", Bool(ConfigDirs.Contains(v("directory")))) + "</verifyDirReply>";
                case "ConfigManager.createDir": ConfigDirs.Add(v("directory")); return null;
                case "ConfigManager.deleteDir":
                    ConfigDirs.Remove(v("directory"));
                    lock (Files) foreach (string f in Files.Keys.Where(f => f.StartsWith("configfiles/" + v("directory") + "/")).ToArray()) Files.Remove(f);
                    return null;
                case "ConfigManager.setCurrentDir":
                    if (!ConfigDirs.Contains(v("directory"))) throw new Exception("No such directory: " + v("directory"));
                    currentDir_ = v("directory");
                    return null;
                case "ConfigManager.getCurrentDir": return "<getCurrentDirReply>" + E("currentDir", currentDir_) + "</getCurrentDirReply>";
                case "ConfigManager.writeFile":
                {
                    byte[] data;
                    lock (Files)
                    {
                        if (!Files.TryGetValue("configfiles/" + currentDir_ + "/" + v("fileName"), out data)) throw new Exception("File not found: " + v("fileName"));
                        if (!ConfigDirs.Contains(v("directory"))) throw new Exception("No such directory: " + v("directory"));
                        Files["configfiles/" + v("directory") + "/" + v("fileName")] = data;
                    }
                    return null;
                }
            }
            throw new Exception("Unknown method: " + service + "." + method);
        }

        ulong Io(string id, int type)
        {
            ulong n = U(id);
            for (int i = 0; i < ioList_.GetLength(0); i++)
                if (ioList_[i, 0] == n && ioList_[i, 1] == (ulong)type) return n;
            throw new Exception("No IO point " + id + " of type " + type);
        }

        LogState Log(string id)
        {
            LogState log;
            if (!Logs.TryGetValue(U(id), out log)) throw new Exception("Unknown log " + id);
            return log;
        }

        const ulong TotalMemory = 64UL << 20, FlashSize = 128UL << 20;

        ulong StoredBytes { get { lock (Files) return (ulong)Files.Values.Sum(f => (long)f.Length); } }

        ulong BytesFree { get { return TotalMemory - (32UL << 20) - StoredBytes; } }

        /// <summary>Starts a move of one axis that runs in steps of 20 ms and ends with its segment event (eventType 3, or 4 when aborted).</summary>
        ulong StartMove(AxisState a, double target, double distance, double vel, List<Action> after)
        {
            if (!a.Enabled) throw new Exception("Axis not enabled: " + a.Name);
            if (a.Moving) throw new Exception(InUse);
            if (vel <= 0) throw new Exception("Velocity must be positive");
            ulong seg = nextSeg_++;
            int id = ++a.MoveId;
            a.Moving = true;
            // The move's time is capped at 2 seconds, whatever the distance and velocity, and is
            // split into 20 ms steps with at least one step. For example, 1000 units at velocity
            // 100 would need 10 s, but it runs for 2.0 s as 100 steps. A real axis cannot cover a
            // distance in less time than distance divided by its commanded velocity.
            double start = a.Position, seconds = Math.Min(distance / vel, 2.0);
            int steps = Math.Max(1, (int)(seconds / 0.02));
            after.Add(() => new Thread(() =>
            {
                PublishStatus(a);
                for (int i = 1; i <= steps && a.MoveId == id; i++)
                {
                    Thread.Sleep(20);
                    // Each step moves the position an equal share of the way from start to target.
                    // The commanded velocity is reported at every step except the last, which
                    // reports 0. There is no acceleration or deceleration ramp between them,
                    // unlike a physical drive, whose velocity cannot jump from zero to the
                    // commanded value.
                    a.Position = start + (target - start) * i / steps;
                    a.Velocity = i < steps ? vel : 0;
                    Publish("AxisDataEvent", a.Name, E("axis", a.Name) + "<data>" + AxisData(a) + "</data>");
                    Sample(a, target);
                }
                a.Moving = false;
                a.Velocity = 0;
                PublishStatus(a);
                Publish("SegmentEvent", a.Name, E("eventType", a.MoveId == id ? 3 : 4) + E("segID", seg) + E("axisGroup", a.Name));
            }) { IsBackground = true }.Start());
            return seg;
        }

        void Sample(AxisState a, double target)
        {
            lock (this)
            foreach (var log in Logs.ToArray())
                lock (log.Value)
                    if (log.Value.Started && log.Value.Source == a.Name)
                    {
                        log.Value.Samples.Add(string.Join(" ", new object[] { log.Value.Samples.Count * 0.02, a.Position, target, target - a.Position, a.Velocity, 0, a.Velocity, 12.5 }.Select(x => Convert.ToString(x, Inv))));
                        if ((ulong)log.Value.Samples.Count >= log.Value.Records)
                        {
                            log.Value.Started = false;
                            Publish("LogEvent", log.Key.ToString(), E("logID", log.Key) + E("evtCode", 2));
                        }
                    }
        }
    }
}
