namespace HIPLib.Scanner
{
    internal static class SequenceGenerator
    {        
        private static int number;

        /// <summary>
        /// Returns the next value as a string, counting from one; after int.MaxValue it wraps back
        /// to one, so it never yields zero or overflows.
        /// </summary>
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
