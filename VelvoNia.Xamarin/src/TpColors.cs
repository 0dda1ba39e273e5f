namespace VelvoNia.Xamarin
{
    /// <summary>
    /// Names of theme colours, resolved by IResourceService.
    /// </summary>
    public enum TpColors
    {
        MainColor6
    }
}
