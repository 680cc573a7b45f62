namespace HIPLib.Scanner
{
    /// <summary>
    /// Represents the method that will handle the SendTick event of the UdpScanner.
    /// </summary>
    /// <param name="sender">SendTick event raiser.</param>
    /// <param name="e">Provides data for the event.</param>
    public delegate void SendTickHandler(object sender, TickEventArgs e);
}
