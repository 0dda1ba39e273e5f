/*
 * Page header variant, back button or hamburger button; the enum is int-backed, with
 * WithBackButton at 0.
 */
namespace CoreServices
{
    public enum PageType : int
    {
        WithBackButton,
        WithHamburgerButton,
    }
}
