/*
 * Bindable state for a navigation bar component. Title, background colour and title colour go
 * through the base value store, while the tap command, the left and right toolbars and the font
 * family are plain properties.
 */
using System.Drawing;
using System.Windows.Input;

namespace CoreServices.Base
{
    public class NavigationBarViewModel : BaseComponentViewModel
    {
        /// <summary>
        /// Titulo de la NavigationBar
        /// Esta puede ser hardcodeada o localizada
        /// </summary>
        public string Title
        {
            get => GetValue<string>();
            set => SetValue(value);
        }

        public TpColors BackgroundColor
        {
            get => GetValue<TpColors>();
            set => SetValue(value);
        }

        public Color TitleColor
        {
            get => GetValue<Color>();
            set => SetValue(value);
        }

        public ICommand TapCommand { get; set; }

        public ToolBarViewModel LeftToolBar { get; set; }

        public ToolBarViewModel RightToolBar { get; set; }

        public string FontFamily { get; set; }

        public NavigationBarViewModel()
        {
            // The defaults are a transparent background and a white title, and both toolbars stay
            // null until a caller assigns them.
            this.BackgroundColor = TpColors.Transparent;
            this.TitleColor = Color.White;
        }
    }
}
