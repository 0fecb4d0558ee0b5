// Stands in for the motion controller (a device, not rebuilt here): starts a device of the given firmware and function
// library versions, listening for RMI on TCP 4040 and HTTP on port 80.
using System;
using System.Net;
using System.Net.Sockets;
using System.Threading;

namespace Ixbeza.IEC61131.Stubs.Controller
{
    public static class Program
    {
        /// <summary>Starts the listeners of a device on the given address; returns once both listen.</summary>
        public static Device Start(Device device, string address = "127.0.0.1", int rmiPort = 4040, int httpPort = 80)
        {
            var rmi = new TcpListener(IPAddress.Parse(address), rmiPort);
            rmi.Start();
            new Thread(() =>
            {
                while (true)
                {
                    TcpClient client = rmi.AcceptTcpClient();
                    new Thread(new Session(device, client).Run) { IsBackground = true }.Start();
                }
            }) { IsBackground = true }.Start();

            var http = new HttpListener();
            http.Prefixes.Add("http://" + address + ":" + httpPort + "/");
            http.Start();
            new Thread(() =>
            {
                while (true)
                {
                    HttpListenerContext context = http.GetContext();
                    ThreadPool.QueueUserWorkItem(_ => device.Serve(context));
                }
            }) { IsBackground = true }.Start();
            return device;
        }

        /// <summary>controller [version=1.1.3.4] [library=2.1.0] [model=MP2300Siec] [address=127.0.0.1] [rmi=4040] [http=80]</summary>
        public static void Main(string[] args)
        {
            Func<string, string, string> arg = (name, fallback) =>
                Array.Find(args, a => a.StartsWith(name + "=")) is string a ? a.Substring(name.Length + 1) : fallback;
            var device = new Device();
            device.Version = arg("version", device.Version);
            device.Library = arg("library", device.Library);
            device.Model = arg("model", device.Model);
            string address = arg("address", "127.0.0.1");
            Start(device, address, int.Parse(arg("rmi", "4040")), int.Parse(arg("http", "80")));
            Console.WriteLine("controller {0} {1}, library {2}, listening on {3} (RMI {4}, HTTP {5})", device.Model, device.Version, device.Library, address, arg("rmi", "4040"), arg("http", "80"));
            Thread.Sleep(Timeout.Infinite);
        }
    }
}
