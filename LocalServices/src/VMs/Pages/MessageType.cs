/*
 * Lists four message kinds: Normal, Secondary, Error and Inform.
 */
namespace LocalServices.VMs.Pages
{
    public enum MessageType
    {
        Normal,
        Secondary,
        Error,
        Inform
    }
}
