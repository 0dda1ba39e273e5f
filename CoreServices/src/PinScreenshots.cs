/*
 * Holds a list of photo metadata, each paired with its selected pin.
 */
using CoreServices.Utils;
using CoreServices.VMs;
using System.Collections.Generic;

namespace CoreServices
{
    public class PinScreenshots
    {
        public List<(PhotoMetaData PhotoMetaData, Pin SelectedPin)> Items = new List<(PhotoMetaData, Pin)>();
    }
}
