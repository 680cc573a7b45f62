using System;

namespace HIPLib.Scanner
{             
    /// <summary>
    /// Provides data for the DoneConfig event.
    /// </summary>
    public class DoneEventArgs : EventArgs
    {
        /// <summary>
        /// Gets configuration result code.
        /// </summary>
        public ConfigResult Result { get; private set; }
               
        /// <summary>
        /// The result is fixed at construction and cannot be changed by handlers.
        /// </summary>
        public DoneEventArgs(ConfigResult result)
        {
            this.Result = result;
        }
   }
}
