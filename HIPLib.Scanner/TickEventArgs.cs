using System;

namespace HIPLib.Scanner
{
    /// <summary>
    /// Provides data for the SendTick event.
    /// </summary>
    public class TickEventArgs : EventArgs
    {
        /// <summary>
        /// Gets a maximum number of packet sends.
        /// </summary>
        public int MaxCount { get; private set; }

        /// <summary>
        /// Gets a actual number of packet sends.
        /// </summary>
        public int Actual { get; private set; }

        /// <summary>
        /// Values are stored as given; nothing checks that actual stays within maxCount.
        /// </summary>
        public TickEventArgs(int maxCount, int actual)
        {
            this.MaxCount = maxCount;
            this.Actual = actual;
        }
   }
}
