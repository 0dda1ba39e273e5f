/*
 * Command execution mode with two values; RunAlways is listed first, so it is the zero default.
 */
namespace CoreServices.Base
{
    public enum CommandMode
    {
        RunAlways,
        RunOneAtTheTime
    }
}
