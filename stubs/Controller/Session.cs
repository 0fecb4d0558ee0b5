// Stands in for the motion controller (a device, not rebuilt here): one RMI connection on TCP 4040 (SOAP envelopes, no framing but the end tag).
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Xml;

namespace Ixbeza.IEC61131.Stubs.Controller
{
    /// <summary>A client connection: reads request envelopes, answers each with the same transID, and carries the events it subscribed to.</summary>
    public class Session
    {
        const string EndTag = "</soap:Envelope>";
        readonly Device device_;
        readonly TcpClient client_;
        readonly NetworkStream stream_;
        public readonly HashSet<string> Subscriptions = new HashSet<string>();
        public readonly string LocalAddress;

        public Session(Device device, TcpClient client)
        {
            device_ = device;
            client_ = client;
            stream_ = client.GetStream();
            LocalAddress = ((IPEndPoint)client.Client.LocalEndPoint).Address.ToString();
        }

        public void Send(uint transId, string service, string body)
        {
            byte[] bytes = Encoding.UTF8.GetBytes("<?xml version=\"1.0\" encoding=\"UTF-8\"?><soap:Envelope xmlns:soap=\"http://schemas.xmlsoap.org/soap/envelope/\"><soap:Header transID=\""
                + transId + "\"/><soap:Body obj=\"" + service + "\">" + body + "</soap:Body></soap:Envelope>");
            lock (stream_)
                stream_.Write(bytes, 0, bytes.Length);
        }

        public void Close() { client_.Close(); }

        /// <summary>Serves the connection until the client closes it.</summary>
        public void Run()
        {
            lock (device_.Sessions) device_.Sessions.Add(this);
            try
            {
                var text = new StringBuilder();
                Decoder utf8 = Encoding.UTF8.GetDecoder();
                byte[] buffer = new byte[8192];
                char[] chars = new char[8192];
                int n;
                while ((n = stream_.Read(buffer, 0, buffer.Length)) > 0)
                {
                    text.Append(chars, 0, utf8.GetChars(buffer, 0, n, chars, 0));
                    int end;
                    while ((end = text.ToString().IndexOf(EndTag, StringComparison.Ordinal)) >= 0)
                    {
                        string message = text.ToString(0, end + EndTag.Length);
                        text.Remove(0, end + EndTag.Length);
                        Answer(message);
                    }
                }
            }
            catch (Exception e) when (e is System.IO.IOException || e is ObjectDisposedException)
            {
            }
            finally
            {
                lock (device_.Sessions) device_.Sessions.Remove(this);
                client_.Close();
            }
        }

        void Answer(string message)
        {
            var doc = new XmlDocument();
            doc.LoadXml(message.Substring(message.IndexOf("<?xml", StringComparison.Ordinal)));
            XmlElement header = (XmlElement)doc.DocumentElement.FirstChild, body = (XmlElement)doc.DocumentElement.LastChild;
            uint transId = uint.Parse(header.GetAttribute("transID"));
            string service = body.GetAttribute("obj"), reply;
            var after = new List<Action>();
            try
            {
                lock (device_)
                    reply = device_.Handle(this, service, (XmlElement)body.FirstChild, after) ?? "<AckReply/>";
            }
            catch (Exception e)
            {
                reply = "<MessageError><returned>" + System.Security.SecurityElement.Escape(e.Message) + "</returned></MessageError>";
                after.Clear();
            }
            Send(transId, service, reply);
            foreach (Action action in after)
                action();
        }
    }
}
