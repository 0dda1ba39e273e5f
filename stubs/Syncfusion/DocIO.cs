// Replacement for Syncfusion DocIO, a paid library that can't be had here: reads a Word (.docx)
// document with DocumentFormat.OpenXml and renders its paragraphs' text into a PDF.
using System;
using System.IO;
using System.Linq;
using DocumentFormat.OpenXml.Packaging;
using DocumentFormat.OpenXml.Wordprocessing;
using Syncfusion.DocIO.DLS;
using Syncfusion.OfficeChart;
using Syncfusion.Pdf;

namespace Syncfusion.DocIO
{
    public enum FormatType
    {
        Automatic
    }
}

namespace Syncfusion.DocIO.DLS
{
    public sealed class WordDocument : IDisposable
    {
        /// <summary>
        /// Opens the document; throws when the stream holds no Word document.
        /// </summary>
        public WordDocument(Stream stream, FormatType formatType)
        {
            Package = WordprocessingDocument.Open(stream, false);
        }

        internal WordprocessingDocument Package { get; }

        public void Dispose()
        {
            Package.Dispose();
        }
    }
}

namespace Syncfusion.OfficeChart
{
    public enum ExportImageFormat
    {
        Jpeg
    }
}

namespace Syncfusion.DocIORenderer
{
    public sealed class DocIORenderer : IDisposable
    {
        public DocIORendererSettings Settings { get; } = new DocIORendererSettings();

        /// <summary>
        /// One line a paragraph, in document order, tables' paragraphs included.
        /// </summary>
        public PdfDocument ConvertToPDF(WordDocument document)
        {
            var body = document.Package.MainDocumentPart?.Document?.Body
                ?? throw new InvalidDataException("The Word document has no body.");
            var pdf = new PdfDocument();
            pdf.AddSection(body.Descendants<Paragraph>().Select(p => string.Concat(
                p.Descendants<Text>().Where(t => t.Ancestors<Paragraph>().First() == p).Select(t => t.Text))));
            return pdf;
        }

        public void Dispose()
        {
        }
    }

    public sealed class DocIORendererSettings
    {
        public ChartRenderingOptions ChartRenderingOptions { get; } = new ChartRenderingOptions();
    }

    public sealed class ChartRenderingOptions
    {
        public ExportImageFormat ImageFormat { get; set; }
    }
}
