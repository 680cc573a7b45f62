/*
 * Discovers devices over UDP and sends a configuration to a chosen device, with the socket work
 * left to an INetworkService. Run starts a timer that sends a limited number of discovery
 * requests. Every reply comes back through OnDataReceived: configuration answers end or continue
 * the current config exchange, and anything else is merged into Devices by serial number. A config
 * exchange uses _configDevice and _secondTry, which are shared by SendConfig, OnDataReceived and
 * OnConfigTimeout. The constructor calls Init, so the sockets exist before Run or SendConfig is
 * used.
 */
using System;
using System.Text;
using System.Linq;
using System.Timers;
using System.Net;
using System.Collections.ObjectModel;
using System.Security.Cryptography;
using System.Net.Sockets;
using System.Net.NetworkInformation;

namespace HIPLib.Scanner {
    public class UdpScanner : IUdpScanner {
        private INetworkService _networkService;
        private Timer _sendTimer;
        private int _sendCount;
        private int _sendPeriod;
        private int _sendCountLimit;
        private ObservableCollection<Device> _devices;
        // config
        private Device _configDevice;
        private Timer _timeoutTimer;
        /// <summary>
        /// Cleared at the start of each config exchange. Once set, a second 401 is not retried and
        /// is reported as Unauthorized.
        /// </summary>
        private bool _secondTry;
        //setting
        private string _multicastIPAddress;
        
        private int _port;
        private bool _enableBroadcast;
        public event DoneConfigHandler DoneConfig;
        public event SendTickHandler SendTick;
        public event Action<Device> ItemChanged;

        /// <summary>
        /// Guards _devices, which receive callbacks, Run and the send-failure path all change from
        /// different threads.
        /// </summary>
        private object _devicesLock = new object();
        
        public UdpScanner(INetworkService networkService, bool enableBroadcast) {
            _networkService = networkService;
            _networkService.DataReceived += new DataReceivedHandler(OnDataReceived);

            _timeoutTimer = new Timer();
            _timeoutTimer.Elapsed += new ElapsedEventHandler(OnConfigTimeout);

            _sendTimer = new Timer();
            _sendTimer.Elapsed += new ElapsedEventHandler(OnTimerTick);

            _devices = new ObservableCollection<Device>();
            _enableBroadcast = enableBroadcast;
            Init(8002, "235.255.255.239", 4, 300);
        }

        /// <summary>
        /// Fires once per exchange because AutoReset is off. It clears the target device so that a
        /// late challenge is ignored.
        /// </summary>
        private void OnConfigTimeout(object sender, ElapsedEventArgs e) {
            _configDevice = null;

            if (DoneConfig != null)
                DoneConfig(this, new DoneEventArgs(ConfigResult.ConnectionError));
        }

        //The packet received
        private void OnDataReceived(object sender, DataArgs e) {
            Message message = new Message(Encoding.UTF8.GetString(e.Data, 0, e.Data.Length));

            // A reply whose response field is X_CONFIG answers a config request. Every other
            // packet, including one with no response field, is taken as a device announcement.
            if (GetValue(message, MessageConst.RESPONSE) == MessageConst.X_CONFIG) {
                _timeoutTimer.Stop();

                string status = GetValue(message, MessageConst.STATUS);

                // On the first 401 the config is sent again with the device's challenge mixed into
                // the hash, and the timeout restarts.
                if (status.Contains(MessageConst.CODE_401) && !_secondTry) {
                    // A challenge that comes after the timeout cleared the device is dropped: that
                    // exchange has already ended.
                    if (_configDevice == null)
                        return;

                    _secondTry = true;
                    SendConfig(GetValue(message, MessageConst.CHALLENGE));
                    return;
                }

                if (DoneConfig != null) {
                    ConfigResult configResponse = ConfigResult.Unauthorized;

                    // 200 maps to Ok and 400 to BadRequest. Any other status, such as a second
                    // 401, maps to Unauthorized.
                    if (status.Contains(MessageConst.CODE_200))
                        configResponse = ConfigResult.Ok;
                    else if (status.Contains(MessageConst.CODE_400))
                        configResponse = ConfigResult.BadRequest;

                    DoneConfig(this, new DoneEventArgs(configResponse));
                }
            }
            else {                              
                AddDevice(new Device(message, e.SourceAddress));
            }
        }
        
        private static string GetValue(Message message, string name) {
            string value;
            // Returns an empty string for a missing or null value, so callers can call Contains
            // without checking for null.
            return message.TryGetValue(name, out value) && value != null ? value : string.Empty;
        }

        // устройство уже есть в системе
        private void AddDevice(Device item) {
            lock (_devicesLock) {
                // Devices are matched by serial number. A multicast reply replaces an earlier
                // non-multicast entry and raises ItemChanged; any other duplicate is dropped.
                var device = _devices.FirstOrDefault(c => c.SerialNumber == item.SerialNumber);

                // принятый пакет уже был в коллекции 
                if (device != null) {
                    if (item.IsMulticast && !device.IsMulticast) {
                        int index = _devices.IndexOf(device);
                        _devices[index] = item;

                        if (ItemChanged != null)
                            ItemChanged(item);
                    }
                    return; 
                }

                _devices.Add(item);
            }
        }
        
        private void OnTimerTick(object sender, ElapsedEventArgs e) {
            // With the defaults (limit 4, period 300 ms) requests go out on ticks 1 to 4, about
            // 1.2 s in total, and the fifth tick stops the timer. SendTick fires on every tick,
            // including that last one, with the count equal to the limit.
            if (_sendCount < _sendCountLimit) {
                _sendCount++;
                SendRequest();
            }
            else
                _sendTimer.Stop();

            if (SendTick != null)
                SendTick(this, new TickEventArgs(_sendCountLimit, _sendCount));
        }

        /// <summary>
        /// Broadcast sends the same text from every local address. Multicast adds a per-address
        /// TRUSTED_IP field for each send and then removes it.
        /// </summary>
        private void SendMessage(Message message, bool isBroadcast, bool isRetry = false) {
            var addresses = _networkService.GetInterfacesIPAddress();

            try {
                if (isBroadcast) {
                    foreach (var address in addresses)
                        _networkService.SendBroadcast(Encoding.UTF8.GetBytes(message.ToString()), address);
                }
                else {
                    foreach (var address in _networkService.GetInterfacesIPAddress()) {
                        // The field is removed after each send because Add would throw for the
                        // next address if the key were still present.
                        message.Add(MessageConst.TRUSTED_IP, GetTrustedIP(address.Address, address.IPv4Mask).ToString());
                        _networkService.SendMulticast(Encoding.UTF8.GetBytes(message.ToString()), address);
                        message.Remove(MessageConst.TRUSTED_IP);
                    }
                }
            }
                // if the network cable is off, you also need to reinitialize the sockets
            catch (SocketException) {
                // Empties the device list and rebuilds all sockets, then sends the same message
                // again, once; the trusted_ip of the failed send goes first.
                lock (_devicesLock)
                    _devices.Clear();
                _networkService.Init(_port, _multicastIPAddress);
                // A send that failed part-way may have left TRUSTED_IP in the message, and the
                // retry would throw when it adds it again.
                message.Remove(MessageConst.TRUSTED_IP);
                if (!isRetry)
                    SendMessage(message, isBroadcast, true);
            }
        }

        private void SendRequest() {
            Message request = new Message();
            // With broadcast enabled an ECHO request is broadcast first. A discovery request with
            // a fresh sequence value is always multicast, reusing the same Message after Clear.
            if (_enableBroadcast) {
                request.Add(MessageConst.REQUEST, MessageConst.ECHO);
                SendMessage(request, true);
            }

            request.Clear();
            request.Add(MessageConst.REQUEST, MessageConst.X_DISCOVER);
            request.Add(MessageConst.SEQUENCE, SequenceGenerator.Get());
            SendMessage(request, false);
        }

        private IPAddress GetTrustedIP(IPAddress ip, IPAddress mask) {
            var net = ip.Address & mask.Address;
            var trust = IPAddress.Broadcast.Address & ~mask.Address;

            return new IPAddress(net + trust);
        }

        private void SendConfig(string challenge = "") {
            _timeoutTimer.Start();
            Message request = new Message();
            request.Add(MessageConst.REQUEST, MessageConst.X_CONFIG);
            request.Add(MessageConst.SEQUENCE, SequenceGenerator.Get());
            request.Add(MessageConst.MAC_ADDRESS, _configDevice.MacAddress);
            request.Add(MessageConst.SERIAL_NUMBER, _configDevice.SerialNumber);
            request.Add(MessageConst.DHCP_ENABLED, _configDevice.Dhcp ? "1" : "0");

            if (!_configDevice.Dhcp) {
                request.Add(MessageConst.IP_ADDRESS, _configDevice.IpAddress);
                request.Add(MessageConst.NET_MASK, _configDevice.NetMask);
                request.Add(MessageConst.DEFAULT_GATEWAY, _configDevice.Gateway);
            }

            using (var sha = new SHA256Managed()) {
                // The hash covers the password, the challenge (empty on the first try) and the
                // message text built so far, without AUTH. The result is sent Base64-encoded.
                string authInput = _configDevice.Password + challenge + request.ToString();
                request.Add(MessageConst.AUTH, Convert.ToBase64String(sha.ComputeHash(Encoding.UTF8.GetBytes(authInput))));
            }

            SendMessage(request, false);
        }

        /// <summary>
        /// Changes take effect for later sends. The send period is applied on the next Run, and the
        /// network service rebuilds its sockets right away.
        /// </summary>
        public void Init(int port = 8002, string multicastIPAddress = "235.255.255.239", int sendCountLimit = 4, int sendPeriod = 300) {
            _port = port;
            _multicastIPAddress = multicastIPAddress;
            _sendPeriod = sendPeriod;
            _sendCountLimit = sendCountLimit;

            _networkService.Init(_port, _multicastIPAddress);
            SequenceGenerator.Reset();
        }

        /// <summary>
        /// Runs scanning network for connected devices
        /// </summary>
        public void Run() {
            // Starts over with an empty list. The first request goes out only after one period,
            // not at once.
            lock (_devicesLock)
                _devices.Clear();
            _sendCount = 0;
            _sendTimer.Interval = _sendPeriod;
            _sendTimer.Start();
        }

        /// <summary>
        /// The password is stored on the Device object itself, and SendConfig reads it from there,
        /// also for the retry.
        /// </summary>
        public void SendConfig(Device device, string password, int timeout = 10000) {
            _timeoutTimer.Interval = timeout;
            _timeoutTimer.AutoReset = false;
            _secondTry = false;

            _configDevice = device;
            _configDevice.Password = password;
            SendConfig();
        }

        public ObservableCollection<Device> Devices {
            get { return _devices; }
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

            // The timers are disposed before the service because their handlers send through it.
            if (disposing) {
                // The scanner owns the network service and disposes it along with itself, after
                // the timers that use it.
                _sendTimer.Dispose();
                _timeoutTimer.Dispose();
                _networkService.Dispose();
                _networkService = null;
            }

            disposed = true;
        }

        // This code added to correctly implement the disposable pattern.
        ~UdpScanner() {
            Dispose(false);
        }
        #endregion
    }
}
