namespace VelvoNia.Xamarin
{
    /// <summary>
    /// Names of theme font sizes, resolved by IResourceService.
    /// </summary>
    public enum TpFontSizes
    {
        sizenormal
    }
}
