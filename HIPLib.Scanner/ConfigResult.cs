/*
 * Lists the outcomes a configuration request reports through DoneEventArgs.
 */
namespace HIPLib.Scanner
{
    public enum ConfigResult
    {
        Ok,
        Unauthorized,
        ConnectionError,
        BadRequest
    }
}
