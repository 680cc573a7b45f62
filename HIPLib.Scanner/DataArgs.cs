using System;
using System.Net;

namespace HIPLib.Scanner
{
    /// <summary>
    /// Provides data for the DataReceived event.
    /// </summary>
    public class DataArgs : EventArgs
    {
        /// <summary>
        /// Gets or sets received data.
        /// </summary>
        public byte[] Data { get; set; }
        
        /// <summary>
        /// Gets or sets IP address that sent the data.
        /// </summary>
        public IPAddress SourceAddress { get; set; }

        /// <summary>
        /// The array is kept by reference, so later changes by the caller show through Data.
        /// </summary>
        public DataArgs(byte[] data, IPAddress sourceAddress)
        {
            this.Data = data;
            this.SourceAddress = sourceAddress;
        }
   }
}
