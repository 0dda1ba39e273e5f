using System.Threading.Tasks;

namespace CoreServices.Interfaces
{
    /// <summary>
    /// The device's camera (the Media plugin on the phone).
    /// </summary>
    public interface ICameraService
    {
        /// <summary>
        /// Opens the camera; the photo taken is saved in the device storage folder.
        /// </summary>
        /// <returns>The photo's path, or null when the user cancels.</returns>
        Task<string> TakePhotoAsync();
    }
}
