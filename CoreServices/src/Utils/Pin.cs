using System;
using System.Collections.Generic;
using System.Linq;
using System.Globalization;
using VelvoNia.Common;

namespace CoreServices.Utils
{
    public class Pin
    {
        public string LocalId;

        public float pdfCoordinateX;
        public float pdfCoordinateY;
        public float pdfWidth;
        public float pdfHeight;

        public float normalisedX;
        public float normalisedY;

        public string PdfGlobalIdentificator;
        public string PdfLocalPath;

        public string CorrespondingPdfScreenshotId;

        public int PageNumber;
        public int PageRotation;

        /// <summary>
        /// Only the normalised position is filled in; the other fields stay at defaults. Parsing
        /// uses the invariant culture, and bad or null input is logged and returns null.
        /// </summary>
        public static Pin FromFieldValues(string pinX, string pinY)
        {
            try
            {
                float x = float.Parse(pinX, CultureInfo.InvariantCulture);
                float y = float.Parse(pinY, CultureInfo.InvariantCulture);
                return new Pin { normalisedX = x, normalisedY = y };
            }
            catch (Exception e)
            {
                Logger.Error("Can't parse pin definition from server", e);
                return null;
            }
        }
    }

    public class PinList
    {
        public List<Pin> pins = new List<Pin>();

        public void AddPin(Pin pin)
        {
            pins.Add(pin);
        }

        /// <summary>
        /// Removes all pins that do not contain any screenshot path from list of given screenshot paths
        /// </summary>
        /// <param name="screenshotPaths"></param>
        public void DeletePinForScreenshots(List<string> screenshotPaths)
        {
            // Pins are matched against the file name of each screenshot path.
            var screenshotIds = screenshotPaths.Select(screenshotPath => FileStorageService.FileNameFromPath(screenshotPath));

            // This keeps pins whose screenshot id is not among the given paths, so it drops the
            // pins that belong to those screenshots.
            var filteredList = pins
                .Where(p => !screenshotIds.Contains(p.CorrespondingPdfScreenshotId))
                .ToList();

            pins = filteredList;
        }

        // returns a tuple of PDFGlobalIdentificator, normalisedX and normalisedY values of last set pin
        public (string, string, string) ToFieldValues()
        {
            var noValues = (null as string, null as string, null as string);

            if (pins.Count == 0)
            {
                return noValues;
            }

            var lastPin =  pins[pins.Count - 1];
            // The coordinates are formatted with the invariant culture, which FromFieldValues
            // expects when it reads them back.
            return (lastPin.PdfGlobalIdentificator, lastPin.normalisedX.ToString(CultureInfo.InvariantCulture), lastPin.normalisedY.ToString(CultureInfo.InvariantCulture));
        }

        /// <summary>
        /// Input that does not parse is ignored silently.
        /// </summary>
        public void AddPinFromFieldValues(string pinX, string pinY)
        {
            var pin = Pin.FromFieldValues(pinX, pinY);

            if (pin != null)
            {
                AddPin(pin);
            }
        }
    }
}
