namespace HIPLib.Scanner
{       
    /// <summary>
    /// Represents the method that will handle the DoneConfig event of the UdpScanner.
    /// </summary>
    /// <param name="sender">DoneConfig event raiser.</param>
    /// <param name="e">Provides data for the event.</param>
    public delegate void DoneConfigHandler(object sender, DoneEventArgs e);
}
