using System.Threading.Tasks;



namespace CoreServices
{
    /// <summary>
    /// Paired localised and plain variants: the localised ones take keys for translation, the plain
    /// ones show the given text as it stands.
    /// </summary>
    public interface IAlertService
    {
        /// <summary>
        /// Display informative alert using localisation
        /// </summary>
        /// <returns>The localized info alert.</returns>
        /// <param name="title">Title.</param>
        /// <param name="message">Message.</param>
        /// <param name="dismiss">Dismiss button text.</param>
        Task ShowLocalisedInfoAlert(string title, string message, string dismiss);

        /// <summary>
        /// Display informative alert
        /// </summary>
        /// <returns>The info alert.</returns>
        /// <param name="title">Title.</param>
        /// <param name="message">Message.</param>
        /// <param name="dismiss">Dismiss button text.</param>
        Task ShowInfoAlert(string title, string message, string dismiss);

        /// <summary>
        /// Display alert for yes no selection (localised)
        /// </summary>
        /// <returns>True when selected Yes.</returns>
        /// <param name="title">Title.</param>
        /// <param name="message">Message.</param>
        /// <param name="accept">Accept button (Yes) text.</param>
        /// <param name="cancel">Cancel button (No) text.</param>
        Task<bool> ShowLocalisedYesNoSelector(string title, string message, string accept, string cancel);



        /// <summary>
        /// Display ordinary like yes no selector
        /// </summary>
        /// <returns>True when selected Yes.</returns>
        /// <param name="title">Title.</param>
        /// <param name="message">Message.</param>
        /// <param name="accept">Accept button (Yes) text.</param>
        /// <param name="cancel">Cancel button (No) text.</param>
        Task<bool> ShowYesNoSelector(string title, string message, string accept, string cancel);
        /// <summary>
        /// Only shown variant that takes an admin error text; it carries the localised marker but
        /// offers no yes/no result, so callers await it only for dismissal.
        /// </summary>
        Task ShowClipboardSelectorLocalised(string title, string message, string adminError);
    }
}
