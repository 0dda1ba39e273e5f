// Replacement for Syncfusion's PDF library, a paid library that can't be had here: a PDF of plain
// text written with PdfSharpCore in DejaVu Sans, the font the Debian machine has in /usr/share/fonts.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using PdfSharpCore;
using PdfSharpCore.Drawing;
using PdfSharpCore.Pdf;

namespace Syncfusion.Pdf
{
    public sealed class PdfDocument : IDisposable
    {
        private const double Margin = 40;
        private const double LineHeight = 14;

        private readonly PdfSharpCore.Pdf.PdfDocument _document = new PdfSharpCore.Pdf.PdfDocument();
        private readonly XFont _font = new XFont("DejaVu Sans", 10, XFontStyle.Regular, new XPdfFontOptions(PdfFontEncoding.Unicode));
        private readonly XGraphics _measure = XGraphics.CreateMeasureContext(PageSizeConverter.ToSize(PageSize.A4), XGraphicsUnit.Point, XPageDirection.Downwards);

        public int PageCount => _document.PageCount;

        public void Save(Stream stream)
        {
            _document.Save(stream, false);
        }

        public void Close()
        {
            _document.Close();
        }

        public void Dispose()
        {
            _measure.Dispose();
            _document.Dispose();
        }

        /// <summary>
        /// Writes the lines from the top of a new page, wrapped to the page width, and starts a
        /// further page whenever the text overflows one.
        /// </summary>
        internal void AddSection(IEnumerable<string> lines)
        {
            var page = AddPage();
            var graphics = XGraphics.FromPdfPage(page);
            var y = Margin;
            foreach (var line in lines.SelectMany(l => l.Split('\n')).SelectMany(Wrap))
            {
                if (y + LineHeight > page.Height.Point - Margin)
                {
                    graphics.Dispose();
                    page = AddPage();
                    graphics = XGraphics.FromPdfPage(page);
                    y = Margin;
                }

                graphics.DrawString(line, _font, XBrushes.Black, new XRect(Margin, y, page.Width.Point - 2 * Margin, LineHeight), XStringFormats.TopLeft);
                y += LineHeight;
            }

            graphics.Dispose();
        }

        private PdfPage AddPage()
        {
            var page = _document.AddPage();
            page.Size = PageSize.A4;
            return page;
        }

        private IEnumerable<string> Wrap(string line)
        {
            var width = PageSizeConverter.ToSize(PageSize.A4).Width - 2 * Margin;
            var current = string.Empty;
            foreach (var word in line.Replace('\t', ' ').TrimEnd('\r').Split(' '))
            {
                var joined = current.Length == 0 ? word : current + " " + word;
                if (_measure.MeasureString(joined, _font).Width <= width)
                {
                    current = joined;
                    continue;
                }

                if (current.Length > 0)
                {
                    yield return current;
                }

                current = word;
                while (current.Length > 1 && _measure.MeasureString(current, _font).Width > width)
                {
                    var fits = 1;
                    while (_measure.MeasureString(current.Substring(0, fits + 1), _font).Width <= width)
                    {
                        fits++;
                    }

                    yield return current.Substring(0, fits);
                    current = current.Substring(fits);
                }
            }

            yield return current;
        }
    }
}
