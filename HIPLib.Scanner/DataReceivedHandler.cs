namespace HIPLib.Scanner
{
    /// <summary>
    /// Represents the method that will handle the DataReceived event of the INetworkService.
    /// </summary>
    /// <param name="sender">DataReceived event raiser.</param>
    /// <param name="e">Provides data for the event.</param>
    public delegate void DataReceivedHandler(object sender, DataArgs e);
}
