using CoreServices.Base.Components.ToolBar;

namespace CoreServices
{
    /// <summary>
    /// Object containing constant value of full path to the icon and style
    /// </summary>
    public class FontAwesomeIcon
    {
        public string Icon { get; protected set; }

        public string FontStyle { get; protected set; }

        public FontAwesomeStyle Style { get; protected set; }

        /// <summary>
        /// Resolves the font service when constructed, so IFontService must be registered before
        /// any icon is created.
        /// </summary>
        public FontAwesomeIcon(string icon, FontAwesomeStyle style = FontAwesomeStyle.Solid)
        {
            this.Icon = icon;
            this.Style = style;
            this.FontStyle = IoC.Get<IFontService>().GetFontName(style);
        }
    }
}
