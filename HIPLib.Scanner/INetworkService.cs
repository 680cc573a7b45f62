using System;
using System.Collections.Generic;
using System.Net.NetworkInformation;
using System.Net.Sockets;

namespace HIPLib.Scanner
{
    /// <summary>
    /// Represent the class to exchange messages on local network.
    /// </summary>
    public interface INetworkService : IDisposable
    {
        /// <summary>
        /// Event. Occurs when the DataReceived event has raised.
        /// </summary>
        event DataReceivedHandler DataReceived;

        /// <summary>
        /// Initializes network service for capabilities. 
        /// </summary>
        /// <param name="port">Network port. Default value is 8002.</param>
        /// <param name="multicastIPAddress">Multicast address. Default value is 235.255.255.239.</param>
        void Init(int port = 8002, string multicastIPAddress = "235.255.255.239");
                
        /// <summary>
        /// Sends broadcast message.
        /// </summary>
        /// <param name="data">Data to be send.</param>
        /// <param name="address">IP address of network interface.</param>
        void SendBroadcast(byte[] data, UnicastIPAddressInformation address);
         
        /// <summary>
        /// Sends multicast message.
        /// </summary>
        /// <param name="data">Data to be send.</param>
        /// <param name="address">IP address of network interface.</param>
        void SendMulticast(byte[] data, UnicastIPAddressInformation address);
        
        /// <summary>
        /// Gets all IP addresses of network interface.
        /// </summary>
        /// <returns>IP addresses.</returns>
        IEnumerable<UnicastIPAddressInformation> GetInterfacesIPAddress();
    }
}
