/*
 * Progress display mode, as a counter or a percent; IProgress exposes it through its Mode
 * property.
 */
namespace CoreServices.Base
{
    public enum ProgressMode
    {
        Counter,
        Percent,
    }
}
