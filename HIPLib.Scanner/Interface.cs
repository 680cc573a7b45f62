using System;
using System.Net.NetworkInformation;
using System.Net.Sockets;

namespace HIPLib.Scanner {
    /// <summary>
    /// Pairs a local address with the socket bound to it. NetworkService finds the socket by this
    /// address.
    /// </summary>
    class Interface : IDisposable {
        
        public Interface(UnicastIPAddressInformation unicastAddress, Socket socket) {
            UnicastAddress = unicastAddress;
            Socket = socket;
        }

        public UnicastIPAddressInformation UnicastAddress { get; private set; }
        public Socket Socket { get; private set; }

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

            if (disposing) {
                // Only the explicit Dispose path closes the socket. The finalizer just marks the
                // object disposed.
                Socket.Close();
                Socket.Dispose();
                Socket = null;
                UnicastAddress = null;
            }

            disposed = true;
        }

        // This code added to correctly implement the disposable pattern.
        ~Interface() {
             Dispose(false);
        }
        #endregion
    }
}
