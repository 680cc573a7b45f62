using System.Linq;
using System.Net;

namespace HIPLib.Scanner
{
    /// <summary>
    /// Provides data for the HipLib.Scanner device.
    /// </summary>
    public class Device
    {
        /// <summary>
        /// Gets a MAC address of the device.
        /// </summary>
        public string MacAddress { get; internal set; }

        /// <summary>
        /// Gets or sets enable dhcp flag.
        /// </summary>
        public bool Dhcp { get; set; }

        /// <summary>
        /// Gets or sets IP address of the device.
        /// </summary>
        public string IpAddress { get; set; }

        /// <summary>
        /// Gets or sets net mask address of the device.
        /// </summary>
        public string NetMask { get; set; }

        /// <summary>
        /// Gets or sets gateway address of the device.
        /// </summary>
        public string Gateway { get; set; }

        /// <summary>
        /// Gets a software version of the device.
        /// </summary>
        public string SwVersion { get; internal set; }

        /// <summary>
        /// Gets a serial number of the device.
        /// </summary>
        public string SerialNumber { get; internal set; }

        /// <summary>
        /// Gets a variant of the device.
        /// </summary>
        public string Variant { get; internal set; }

        /// <summary>
        /// Gets a http port of the device.
        /// </summary>
        public int HttpPort { get { return _httpPort; } internal set { _httpPort = value; } }

        /// <summary>
        /// Gets a https port of the device.
        /// </summary>
        public int HttpsPort { get { return _httpsPort; } internal set { _httpsPort = value; } }

        /// <summary>
        /// Gets a description of the device.
        /// </summary>
        public string Description { get; internal set; }

        /// <summary>
        /// Gets a product name of the device.
        /// </summary>
        public string ProductName { get; internal set; }

        /// <summary>
        /// Gets a product id of the device.
        /// </summary>
        public string ProductId { get; internal set; }

        /// <summary>
        /// Gets picture resolution.
        /// </summary>
        public string CameraResolution { get; internal set; }

        /// <summary>
        /// Gets is the device can change network settings.
        /// </summary>
        public bool IsCanConfig { get { return IsMulticast; } }
       
        /// <summary>
        /// Backing fields exist so int.TryParse can write into them through out parameters.
        /// </summary>
        private int _sequence;              
        private int _httpPort;
        private int _httpsPort;
        
        public Device()
        {
        }

        internal Device(Message message, IPAddress source)
        {
            // Every field is looked up by key with FirstOrDefault, so a missing key yields null,
            // and for duplicate keys only the first entry counts.
            MacAddress = message.FirstOrDefault(c => c.Key == MessageConst.MAC_ADDRESS).Value;
            // Only the exact text "1" enables DHCP; a missing key or any other value leaves it
            // false.
            Dhcp = message.FirstOrDefault(c => c.Key == MessageConst.DHCP_ENABLED).Value == "1";                        
            NetMask = message.FirstOrDefault(c => c.Key == MessageConst.NET_MASK).Value;
            Gateway = message.FirstOrDefault(c => c.Key == MessageConst.DEFAULT_GATEWAY).Value;
            SwVersion = message.FirstOrDefault(c => c.Key == MessageConst.SW_VERSION).Value;
            SerialNumber = message.FirstOrDefault(c => c.Key == MessageConst.SERIAL_NUMBER).Value;
            Variant = message.FirstOrDefault(c => c.Key == MessageConst.VARIANT).Value;
            Description = message.FirstOrDefault(c => c.Key == MessageConst.DESCRIPTION).Value;
            ProductName = message.FirstOrDefault(c => c.Key == MessageConst.PRODUCT_NAME).Value;
            ProductId = message.FirstOrDefault(c => c.Key == MessageConst.PRODUCT_ID).Value;
            CameraResolution = message.FirstOrDefault(c => c.Key == MessageConst.CAMERA_RESOLUTION).Value;
            IpAddress = message.FirstOrDefault(c => c.Key == MessageConst.IP_ADDRESS).Value;
            // Only replies whose response key equals x-discover are marked multicast, which is
            // what IsCanConfig reports.
            IsMulticast = message.FirstOrDefault(c => c.Key == MessageConst.RESPONSE).Value == MessageConst.X_DISCOVER;
            // A missing or unparsable sequence leaves _sequence at zero, because TryParse writes
            // zero on failure.
            int.TryParse(message.FirstOrDefault(c => c.Key == MessageConst.SEQUENCE).Value, out _sequence);

            // When the reply carries no ip-address key, the sender's address from the socket is
            // used instead.
            if(IpAddress == null)
            {
                IpAddress = source.ToString();
            }

            // TryParse writes zero into the field on failure, so the default is assigned only
            // afterwards; a missing port becomes 80.
            if (!int.TryParse(message.FirstOrDefault(c => c.Key == MessageConst.HTTP_PORT).Value, out _httpPort))
            {
                HttpPort = 80;
            }

            // Likewise a missing or unparsable HTTPS port becomes 443 rather than zero.
            if (!int.TryParse(message.FirstOrDefault(c => c.Key == MessageConst.HTTPS_PORT).Value, out _httpsPort))
            {
                HttpsPort = 443;
            }                      
        }
        
        internal int Sequence { get { return _sequence; } }
        internal bool IsMulticast { get; set; }
        internal string Password { get; set; }
    }
}
