namespace VelvoNia.Xamarin.Services
{
    /// <summary>
    /// Gives the value (a Color, a font size) of a theme colour or font size name.
    /// </summary>
    public interface IResourceService
    {
        object GetValue(TpColors color);
        object GetValue(TpFontSizes fontSize);
    }
}
