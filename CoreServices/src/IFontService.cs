/*
 * Maps a FontAwesome style to the font name used for that style.
 */
using CoreServices.Base.Components.ToolBar;

namespace CoreServices
{
    public interface IFontService
    {
        string GetFontName(FontAwesomeStyle style);
    }
}
