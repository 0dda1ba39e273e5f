using System.Windows.Input;

namespace CoreServices.Base.Components.ToolBar
{
    /// <summary>
    /// One button of a toolbar: a text or a FontAwesome glyph with its font, colour and command.
    /// </summary>
    public class ToolBarItemViewModel : BaseViewModel
    {
        public string Title
        {
            get => GetValue<string>();
            set => SetValue(value);
        }

        public string Icon
        {
            get => GetValue<string>();
            set => SetValue(value);
        }

        public string AutomationId
        {
            get => GetValue<string>();
            set => SetValue(value);
        }

        public string FontFamily
        {
            get => GetValue<string>();
            set => SetValue(value);
        }

        public ICommand TapCommand
        {
            get => GetValue<ICommand>();
            set => SetValue(value);
        }

        public FontAwesomeStyle Style
        {
            get => GetValue<FontAwesomeStyle>();
            set => SetValue(value);
        }

        public TpColors Color
        {
            get => GetValue<TpColors>();
            set => SetValue(value);
        }
    }
}
