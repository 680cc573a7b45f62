using System.Windows.Forms;

namespace NetworkScanner
{

    /// <summary>
    /// Message filter; only takes effect once added with Application.AddMessageFilter, and stops
    /// when removed.
    /// </summary>
    class MouseFilter : IMessageFilter
    {
        /// <summary>
        /// Returning true swallows the message before dispatch; client-area button messages only,
        /// non-client clicks pass.
        /// </summary>
        public bool PreFilterMessage(ref Message m)
        {
            // Blocks all the messages relating to the left and right mouse buttons.
            if ((m.Msg >= 0x201 && m.Msg <= 0x203) ||
                (m.Msg >= 0x204 && m.Msg <= 0x206))
                return true;
            else
                return false;
        }
    }


}
