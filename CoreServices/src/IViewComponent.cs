/*
 * Showable view component, such as the activity indicator passed to IExceptionHandler;
 * HideIfVisible hides it only when it is shown.
 */
namespace CoreServices
{
    public interface IViewComponent
    {
        void Show();

        void Hide();

        void HideIfVisible();
    }
}
