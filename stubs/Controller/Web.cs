// Stands in for the motion controller (a device, not rebuilt here): its web server on port 80 (files, alarm history, uploads, archives).
using System;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;

namespace Ixbeza.IEC61131.Stubs.Controller
{
    public partial class Device
    {
        static readonly Encoding Latin1 = Encoding.GetEncoding("iso-8859-1");

        /// <summary>Answers one HTTP request from the controller's state.</summary>
        public void Serve(HttpListenerContext context)
        {
            HttpListenerRequest request = context.Request;
            HttpListenerResponse response = context.Response;
            string path = Uri.UnescapeDataString(request.Url.AbsolutePath).TrimStart('/');
            byte[] body = null;
            try
            {
                if (request.HttpMethod == "GET")
                {
                    if (path == "ops/alarmhistory.xml")
                        lock (Alarms) body = Encoding.UTF8.GetBytes("<webContent><ssiEnvelope>" + string.Concat(AlarmHistory) + "</ssiEnvelope></webContent>");
                    else
                        lock (Files) if (!Files.TryGetValue(path, out body)) Files.TryGetValue("user/" + path, out body);
                    if (body != null && path.EndsWith(".xml")) response.ContentType = "text/xml";
                }
                else if (path == "post/tmp/archive.zip")
                    body = CreateArchive();
                else if (path.StartsWith("upload/"))
                    body = Upload(path, request);
                response.StatusCode = body == null ? 404 : 200;
            }
            catch (Exception e)
            {
                response.StatusCode = 500;
                body = Encoding.UTF8.GetBytes(e.Message);
            }
            body = body ?? Encoding.UTF8.GetBytes("Not found: " + path);
            response.ContentLength64 = body.Length;
            response.OutputStream.Write(body, 0, body.Length);
            response.Close();
        }

        /// <summary>A multipart upload: a config file (addConfigFile), a user file (upload/dir/), or an archive to install.</summary>
        byte[] Upload(string path, HttpListenerRequest request)
        {
            string boundary = "--" + Regex.Match(request.ContentType ?? "", "boundary=(.+)").Groups[1].Value.Trim();
            string all = Latin1.GetString(ReadAll(request.InputStream));
            string fileName = null, calls = "";
            byte[] file = null;
            foreach (string part in all.Split(new[] { boundary }, StringSplitOptions.None))
            {
                int split = part.IndexOf("\r\n\r\n", StringComparison.Ordinal);
                if (split < 0) continue;
                string head = part.Substring(0, split), content = part.Substring(split + 4);
                Match name = Regex.Match(head, "filename=\"([^\"]*)\"");
                if (name.Success)
                {
                    fileName = name.Groups[1].Value.Split('\\', '/').Last();
                    file = Latin1.GetBytes(content.EndsWith("\r\n") ? content.Substring(0, content.Length - 2) : content);
                }
                else if (head.Contains("name=\"method_invocation\""))
                    calls = Encoding.UTF8.GetString(Latin1.GetBytes(content));
            }
            if (!calls.Contains("<webPost"))
            {
                if (file == null) throw new Exception("No file in the upload");
                lock (Files) Files["user/" + path.Substring(7).Trim('/') + "/" + fileName] = file;
            }
            foreach (Match call in Regex.Matches(calls, "<webPost function=\"(\\w+)\">(.*?)</webPost>", RegexOptions.Singleline))
            {
                string[] args = Regex.Matches(call.Groups[2].Value, "<\\w+>([^<]*)</\\w+>").Cast<Match>().Select(a => a.Groups[1].Value.Trim()).ToArray();
                switch (call.Groups[1].Value)
                {
                    case "addConfigFile":
                        if (file == null) throw new Exception("No file in the upload");
                        lock (Files) Files["configfiles/" + args[0] + "/" + args[1]] = file;
                        ConfigDirs.Add(args[0]);
                        break;
                    case "cleanUserDir":
                        lock (Files)
                            foreach (string f in Files.Keys.Where(f => args.Any(d => f.StartsWith(d.TrimEnd('/') + "/"))).ToArray())
                                Files.Remove(f);
                        break;
                    case "unpackUserArchive":
                        if (file == null) throw new Exception("No archive in the upload");
                        using (var zip = new ZipArchive(new MemoryStream(file)))
                            foreach (ZipArchiveEntry entry in zip.Entries)
                                using (Stream s = entry.Open())
                                    lock (Files) Files[entry.FullName] = ReadAll(s);
                        break;
                    case "deleteFileUpload":
                        break;
                    default:
                        throw new Exception("Unknown function " + call.Groups[1].Value);
                }
            }
            return Encoding.UTF8.GetBytes("<webContent>OK</webContent>");
        }

        /// <summary>A zip of the user and procon directories.</summary>
        byte[] CreateArchive()
        {
            var memory = new MemoryStream();
            using (var zip = new ZipArchive(memory, ZipArchiveMode.Create, true))
                lock (Files)
                    foreach (var f in Files.Where(f => f.Key.StartsWith("user/") || f.Key.StartsWith("procon/")))
                        using (Stream s = zip.CreateEntry(f.Key).Open())
                            s.Write(f.Value, 0, f.Value.Length);
            return memory.ToArray();
        }

        static byte[] ReadAll(Stream s)
        {
            var memory = new MemoryStream();
            s.CopyTo(memory);
            return memory.ToArray();
        }
    }
}
