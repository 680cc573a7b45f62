using System.Runtime.CompilerServices;

namespace HIPLib.Scanner
{
    internal static class SequenceGenerator
    {        
        private static int number;

        /// <summary>
        /// Returns the next value as a string, counting from one; after int.MaxValue it wraps back
        /// to one, so it never yields zero or overflows.
        /// Synchronized, as the send timer and the config retry call it from different threads.
        /// </summary>
        [MethodImpl(MethodImplOptions.Synchronized)]
        internal static string Get()
        {
            if (number == int.MaxValue)
            {
                number = 0;
            }

            number++;

            return number.ToString();
        }

        internal static void Reset()
        {
            number = 0;
        }
    }
}
