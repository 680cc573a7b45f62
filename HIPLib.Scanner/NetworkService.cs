using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Net.NetworkInformation;

namespace HIPLib.Scanner {
    /// <summary>
    /// Keeps one UDP socket per local IPv4 address, each joined to the multicast group and always
    /// listening. DataReceived is raised on the thread that completes the receive, not the
    /// caller's.
    /// </summary>
    public class NetworkService : INetworkService {
        private const int SIO_UDP_CONNRESET = -1744830452;

        private List<Interface> _interfaces;

        public event DataReceivedHandler DataReceived;

        private IPAddress _multicastIPAddress;

        private int _port;

        public NetworkService() {
            _interfaces = new List<Interface>();
            Init(8002, "235.255.255.239");
        }

        // starts asynchronous receiving of a packet
        private void RegisterReceive(Socket socket) {
            EndPoint remoteEP = new IPEndPoint(IPAddress.Any, 0);

            // A new buffer is made for every receive because the next receive is armed before the
            // previous buffer is read. It travels as the async state so the callback reads the
            // matching one.
            byte[] receiveBuffer = new byte[1536];
            // ignore ICMP port unreachable (a Windows-only control code)
            if (Environment.OSVersion.Platform == PlatformID.Win32NT)
                socket.IOControl((IOControlCode)SIO_UDP_CONNRESET, new byte[] { 0, 0, 0, 0 }, null);

            // receive DataArgs to receiveBuffer
            // data sent from remoteEP is available through the remoteEP variable
            socket.BeginReceiveFrom(receiveBuffer, 0, receiveBuffer.Length, SocketFlags.None, ref remoteEP,
                c => { OnDataReceived(c, socket); }, receiveBuffer);
        }

        // Completed asynchronous data reading procedure
        private void OnDataReceived(IAsyncResult ar, Socket socket) {
            EndPoint remoteEP = new IPEndPoint(IPAddress.Any, 0);
            int size;

            // A socket closed by Dispose ends its receive here quietly, and a receive that fails
            // drops its packet.
            try {
                // Re-armed first, so packets that arrive while subscribers run are still picked up.
                RegisterReceive(socket);

                // completed operation completes, retrieves DataArgs and data size
                size = socket.EndReceiveFrom(ar, ref remoteEP);
            }
            catch (ObjectDisposedException) {
                return;
            }
            catch (SocketException) {
                return;
            }

            // getting DataArgs
            byte[] data = ((byte[])ar.AsyncState).Take(size).ToArray();

            // notify the subscribers(if any) of the appearance of data
            if (DataReceived != null)
                DataReceived(this, new DataArgs(data, (remoteEP as IPEndPoint).Address));
        }

        /// <summary>
        /// Called by the constructor with the defaults and again on reconfiguration or recovery.
        /// The list is rebuilt from the adapters present at that moment.
        /// </summary>
        public void Init(int port = 8002, string multicastIPAddress = "235.255.255.239") {
            // The sockets of the list being replaced are closed, so none stays open after Dispose.
            _interfaces.ForEach(c => c.Dispose());
            _interfaces.Clear();
            _port = port;
            _multicastIPAddress = IPAddress.Parse(multicastIPAddress);

            // Each IPv4 address gets its own socket bound to port 0 (OS-chosen), so sends leave
            // from that address and replies come back to it. A failure on one address is swallowed
            // so the other addresses are still set up; a socket not yet listed is closed.
            foreach (var itf in NetworkInterface.GetAllNetworkInterfaces()) {
                var locIPs = itf.GetIPProperties().UnicastAddresses.Where(c => c.Address.AddressFamily == AddressFamily.InterNetwork && !c.Address.Equals(IPAddress.Loopback));
                foreach (var ip in locIPs) {
                    Socket socket = null;
                    try {
                        socket = new Socket(AddressFamily.InterNetwork, SocketType.Dgram, ProtocolType.Udp);
                        socket.Bind(new IPEndPoint(ip.Address, 0));
                        socket.EnableBroadcast = true;
                        socket.SetSocketOption(SocketOptionLevel.IP, SocketOptionName.AddMembership, new MulticastOption(_multicastIPAddress));
                        
                        _interfaces.Add(new Interface(ip, socket));
                        RegisterReceive(socket);
                    }
                    catch (Exception) {
                        if (socket != null && !_interfaces.Any(c => c.Socket == socket))
                            socket.Close();
                    }
                }     
            }
        }

        public void SendBroadcast(byte[] data, UnicastIPAddressInformation address) {
            // UnicastIPAddressInformation is compared by reference, so the address must be an
            // instance returned by GetInterfacesIPAddress. Any other address throws.
            var itf = _interfaces.FirstOrDefault(c => c.UnicastAddress == address);
            if (itf == null)
                throw new ArgumentNullException();

            itf.Socket.SendTo(data, new IPEndPoint(IPAddress.Broadcast, _port));
        }
       
        public void SendMulticast(byte[] data, UnicastIPAddressInformation address) {
            var itf = _interfaces.FirstOrDefault(c => c.UnicastAddress == address);
            if (itf == null)
                throw new ArgumentNullException();

            itf.Socket.SendTo(data, new IPEndPoint(_multicastIPAddress, _port));
        }

        public IEnumerable<UnicastIPAddressInformation> GetInterfacesIPAddress() {
            // Returns a copy, so a caller looping over it is not disturbed when Init rebuilds the
            // list.
            return _interfaces.Select(c => c.UnicastAddress).ToList();
        }

        #region IDisposable pattern

        // To detect redundant calls
        private bool disposed = false;

        // This code added to correctly implement the disposable pattern.
        public void Dispose() {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        // Protected implementation of Dispose pattern
        protected virtual void Dispose(bool disposing) {
            if (disposed)
                return;

            // Only the explicit Dispose path closes the sockets. Called from the finalizer, it
            // just marks the object disposed.
            if (disposing) {
                foreach (Interface itf in _interfaces) {
                    itf.Dispose();
                }
                _interfaces = null;
            }

            disposed = true;
        }

        // This code added to correctly implement the disposable pattern.
        ~NetworkService() {
            Dispose(false);
        }
        #endregion
    }
}
