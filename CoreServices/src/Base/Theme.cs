/*
 * Light or dark theme choice; Light is the zero default of an unset Theme.
 */
namespace CoreServices.Base
{
    public enum Theme
    {
        Light,
        Dark
    }
}
