using System;
using System.Collections.ObjectModel;

namespace HIPLib.Scanner
{
    /// <summary>
    /// Represent the class to exchange messages on local network.
    /// </summary>
    public interface IUdpScanner : IDisposable
    {       
        /// <summary>
        /// Event. Occurs when the DoneConfig event has raised.
        /// </summary>
        event DoneConfigHandler DoneConfig;

        /// <summary>
        /// Event. Occurs when the SendTick event has raised.
        /// </summary>
        event SendTickHandler SendTick;

        /// <summary>
        /// Gets collection of devices discovered.
        /// </summary>
        ObservableCollection<Device> Devices { get; }

        /// <summary>
        /// Starts sending discover messages.
        /// </summary>
        void Run();

        /// <summary>
        /// Sends configuration message.
        /// </summary>
        /// <param name="device">Device entry, must be equal to one from the Device collection.</param>
        /// <param name="password">Device password to switch dhcp.</param>
        /// <param name="timeout">Waiting result of the configuration request.</param>
        void SendConfig(Device device, string password, int timeout = 10000);
        
        /// <summary>
        /// Initializes network service for capabilities.
        /// </summary>
        /// <param name="port">Network port. Default value is 8002.</param>
        /// <param name="multicastIPAddress">Multicast address. Default value is 235.255.255.239.</param>
        /// <param name="sendCountLimit">Maximum number of send requests. Default value is 4.</param>
        /// <param name="sendPeriod">Send request timeout. Default value is 300 ms.</param>
        void Init(int port = 8002, string multicastIPAddress = "235.255.255.239", int sendCountLimit = 4, int sendPeriod = 300);
    }
}
