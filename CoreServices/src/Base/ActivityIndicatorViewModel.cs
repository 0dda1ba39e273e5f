/*
 * Drives a busy indicator with a bindable Text message. Show(text) and ShowLocalised both end in
 * the base Show, and HideIfVisible hides only when IsVisible is set.
 */
namespace CoreServices.Base
{
    public class ActivityIndicatorViewModel : BaseComponentViewModel
    {
        private readonly ITranslationService _translationService;

        public ActivityIndicatorViewModel(ITranslationService translationService)
        {
            _translationService = translationService;
        }

        public string Text
        {
            get => GetValue<string>();
            set => SetValue(value);
        }

        public void Show(string text)
        {
            // Text is set before Show so that OnShow handlers already see the new message.
            Text = text;
            Show();
        }

        public void ShowLocalised(string text)
        {
            Show(_translationService.Localize(text));
        }

        public new void HideIfVisible()
        {
            if (IsVisible)
            {
                Hide();
            }
        }
    }
}
