// Stand-in for the network devices (outside hardware) that HIPLib.Scanner finds and configures.
// It is not a device: it serves the devices given as records over the "hip/1.0" text protocol
// (echo, x-discover, x-config with the SHA-256 auth and its challenge), for tests and tries.
// Run it only inside the isolated network of stubs/lan.sh.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Text;
using System.Threading;

namespace Stubs
{
    /// <summary>
    /// Serves device records: blocks of "name:value" lines separated by a blank line, with the
    /// protocol's own names plus "password:" and "x-discover:0" (a device that answers echo only).
    /// </summary>
    public class DeviceStub : IDisposable
    {
        private readonly List<Dictionary<string, string>> _devices = new List<Dictionary<string, string>>();
        private readonly Dictionary<Dictionary<string, string>, string> _challenges = new Dictionary<Dictionary<string, string>, string>();
        private readonly Socket _socket;
        private volatile bool _closed;

        public DeviceStub(string records, int port = 8002, string group = "235.255.255.239")
        {
            foreach (var block in records.Replace("\r", "").Split(new[] { "\n\n" }, StringSplitOptions.RemoveEmptyEntries))
            {
                var device = Parse(block);
                if (device.Count > 0)
                    _devices.Add(device);
            }

            _socket = new Socket(AddressFamily.InterNetwork, SocketType.Dgram, ProtocolType.Udp);
            _socket.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.ReuseAddress, true);
            _socket.Bind(new IPEndPoint(IPAddress.Any, port));
            _socket.SetSocketOption(SocketOptionLevel.IP, SocketOptionName.AddMembership, new MulticastOption(IPAddress.Parse(group)));
            new Thread(Serve) { IsBackground = true }.Start();
        }

        public static void Main(string[] args)
        {
            string records = File.ReadAllText(args.Length > 0 ? args[0] : "stubs/devices.txt");
            int port = args.Length > 1 ? int.Parse(args[1]) : 8002;
            using (new DeviceStub(records, port, args.Length > 2 ? args[2] : "235.255.255.239"))
            {
                Console.WriteLine("DeviceStub listening on port {0}", port);
                Thread.Sleep(Timeout.Infinite);
            }
        }

        public void Dispose()
        {
            _closed = true;
            _socket.Close();
        }

        private static Dictionary<string, string> Parse(string text)
        {
            var fields = new Dictionary<string, string>();
            foreach (var line in text.Split('\n'))
            {
                int colon = line.IndexOf(':');
                if (colon > 0 && !fields.ContainsKey(line.Substring(0, colon)))
                    fields.Add(line.Substring(0, colon), line.Substring(colon + 1).Trim());
            }
            return fields;
        }

        private void Serve()
        {
            var buffer = new byte[1536];
            try
            {
                while (true)
                {
                    EndPoint sender = new IPEndPoint(IPAddress.Any, 0);
                    int size = _socket.ReceiveFrom(buffer, ref sender);
                    string text = Encoding.UTF8.GetString(buffer, 0, size);
                    if (text.StartsWith("hip/1.0"))
                        Answer(text, sender);
                }
            }
            catch (Exception) when (_closed)
            {
                // Closed by Dispose.
            }
        }

        private void Answer(string text, EndPoint sender)
        {
            var request = Parse(text);
            string kind = Value(request, "request");
            Console.WriteLine("{0} from {1}", kind, sender);

            foreach (var device in _devices)
            {
                string reply = null;
                if (kind == "echo")
                    reply = "response:echo\n" + Fields(device);
                else if (kind == "x-discover" && Value(device, "x-discover") != "0")
                    reply = "response:x-discover\nseq:" + Value(request, "seq") + "\n" + Fields(device);
                else if (kind == "x-config" && Value(device, "mac-address") == Value(request, "mac-address")
                    && Value(device, "serial-number") == Value(request, "serial-number"))
                    reply = "response:x-config\n" + Configure(device, request, text);

                if (reply != null)
                    _socket.SendTo(Encoding.UTF8.GetBytes("hip/1.0\n" + reply), sender);
            }
        }

        private string Configure(Dictionary<string, string> device, Dictionary<string, string> request, string text)
        {
            // The auth covers the request's text less its auth and trusted_ip lines, after the
            // password and the challenge this device issued last.
            string challenge;
            string signed = string.Concat(text.Split('\n')
                .Where(c => c.Length > 0 && !c.StartsWith("auth:") && !c.StartsWith("trusted_ip:"))
                .Select(c => c + "\n"));
            string auth = null;
            if (_challenges.TryGetValue(device, out challenge))
            {
                using (var sha = SHA256.Create())
                    auth = Convert.ToBase64String(sha.ComputeHash(Encoding.UTF8.GetBytes(Value(device, "password") + challenge + signed)));
            }

            if (auth == null || auth != Value(request, "auth"))
            {
                challenge = Guid.NewGuid().ToString("N");
                _challenges[device] = challenge;
                return "status:401\nchallenge:" + challenge + "\n";
            }

            var addresses = new[] { "ip-address", "net-mask", "default-gateway" };
            bool dhcp = Value(request, "dhcp-enabled") != "0";
            if (!dhcp && !addresses.All(c => IsIPv4(Value(request, c))))
                return "status:400\n";

            device["dhcp-enabled"] = dhcp ? "1" : "0";
            if (!dhcp)
            {
                foreach (var name in addresses)
                    device[name] = request[name];
            }
            _challenges.Remove(device);
            return "status:200\n";
        }

        private static bool IsIPv4(string text)
        {
            IPAddress address;
            return text != null && text.Split('.').Length == 4 && IPAddress.TryParse(text, out address)
                && address.AddressFamily == AddressFamily.InterNetwork;
        }

        private static string Value(Dictionary<string, string> fields, string name)
        {
            string value;
            return fields.TryGetValue(name, out value) ? value : null;
        }

        private static string Fields(Dictionary<string, string> device)
        {
            return string.Concat(device.Where(c => c.Key != "password" && c.Key != "x-discover")
                .Select(c => c.Key + ":" + c.Value + "\n"));
        }
    }
}
