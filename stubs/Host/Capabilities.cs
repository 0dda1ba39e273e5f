// A stand-in for the phone's capabilities: the image types a phone shows, its largest texture and
// the memory of this machine.
using System;
using CoreServices.Interfaces;
using Quality.Services;

namespace Quality.Host
{
    public class Capabilities : CapabilitiesBase, ICapabilities
    {
        public Capabilities()
        {
            var imageTypes = new[] { "image/jpg", "image/jpeg", "image/pjpeg", "image/bmp", "image/x-windows-bmp", "image/gif", "image/png", "image/webp" };
            SupportedMimeTypes.AddRange(imageTypes);
            SupportedImageMimeTypes.AddRange(imageTypes);
        }

        public bool CanShowBigImages => true;

        /// <summary>The texture size of a common phone GPU.</summary>
        public int MaxTextureSize() => 4096;

        public MemorySize GetDeviceRamSize() => new MemorySize(GC.GetGCMemoryInfo().TotalAvailableMemoryBytes);
    }
}
