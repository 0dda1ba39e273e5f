namespace CoreServices.Interfaces
{
    /// <summary>
    /// Test and production server kinds.
    /// </summary>
    public enum Instance { Test, Production }

    public interface ICapabilities
    {
        /// <summary>
        /// When false, large images are scaled down before display.
        /// </summary>
        bool CanShowBigImages { get; }

        /// <summary>
        /// Maximal size of picture that can be displayed by the current device.
        /// </summary>
        /// <returns>Maximal size in pixels</returns>
        int MaxTextureSize();

        /// <summary>
        /// Used with MaxTextureSize to choose image sizes.
        /// </summary>
        MemorySize GetDeviceRamSize();
    }
}
