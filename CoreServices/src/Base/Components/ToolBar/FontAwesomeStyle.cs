namespace CoreServices.Base.Components.ToolBar
{
    public enum FontAwesomeStyle
    {
        /// <summary>
        /// With None, no FontAwesome variant is specified.
        /// </summary>
        None,    // Explicitly do not specify what FontAwesome.* variation is to be used.
        Brands, 
        Regular,
        Solid
    }
}
