/*
 * Holds the key and value strings of the discovery message format; Device fills its properties by
 * taking the first pair in a reply whose key matches each constant.
 */
namespace HIPLib.Scanner
{
    internal static class MessageConst
    {
        internal const string HIP = "hip/1.0";
        internal const string MAC_ADDRESS = "mac-address";
        /// <summary>
        /// Device treats only the value "1" as DHCP on.
        /// </summary>
        internal const string DHCP_ENABLED = "dhcp-enabled";
        internal const string NET_MASK = "net-mask";
        internal const string DEFAULT_GATEWAY = "default-gateway";
        internal const string SW_VERSION = "sw-version";
        internal const string SERIAL_NUMBER = "serial-number";
        internal const string VARIANT = "variant";
        internal const string DESCRIPTION = "description";
        internal const string PRODUCT_NAME = "product-name";
        internal const string CAMERA_RESOLUTION = "camera-resolution";
        /// <summary>
        /// When absent, Device uses the sender's address instead.
        /// </summary>
        internal const string IP_ADDRESS = "ip-address";
        /// <summary>
        /// An unparsable value leaves the device's sequence at zero.
        /// </summary>
        internal const string SEQUENCE = "seq";
        /// <summary>
        /// If absent or not a number, Device falls back to port 80, and to 443 for https-port.
        /// </summary>
        internal const string HTTP_PORT = "http-port";
        internal const string HTTPS_PORT = "https-port";
        internal const string REQUEST = "request";
        internal const string X_CONFIG = "x-config";
        internal const string TRUSTED_IP = "trusted_ip";
        internal const string ECHO = "echo";
        /// <summary>
        /// A reply whose response equals this marks the device as able to change network settings.
        /// </summary>
        internal const string X_DISCOVER = "x-discover";
        internal const string AUTH = "auth";
        internal const string RESPONSE = "response";
        internal const string STATUS = "status";
        internal const string CHALLENGE = "challenge";
        internal const string CODE_401 = "401";
        internal const string CODE_200 = "200";
        internal const string CODE_400 = "400";
        internal const string PRODUCT_ID = "product-id";
    }
}
