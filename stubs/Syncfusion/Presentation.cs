// Replacement for Syncfusion Presentation, a paid library that can't be had here: reads a
// PowerPoint (.pptx) presentation with DocumentFormat.OpenXml and renders each slide's text on a
// page of its own.
using System;
using System.IO;
using System.Linq;
using DocumentFormat.OpenXml.Packaging;
using Syncfusion.Pdf;
using Drawing = DocumentFormat.OpenXml.Drawing;
using PresentationXml = DocumentFormat.OpenXml.Presentation;

namespace Syncfusion.Presentation
{
    public sealed class Presentation : IDisposable
    {
        private Presentation(PresentationDocument package)
        {
            Package = package;
        }

        internal PresentationDocument Package { get; }

        /// <summary>
        /// Opens the presentation; throws when the stream holds no PowerPoint presentation.
        /// </summary>
        public static Presentation Open(Stream stream)
        {
            return new Presentation(PresentationDocument.Open(stream, false));
        }

        public void Dispose()
        {
            Package.Dispose();
        }
    }
}

namespace Syncfusion.PresentationToPdfConverter
{
    public static class PresentationToPdfConverter
    {
        /// <summary>
        /// One page a slide, in the slides' order, with one line for each paragraph of its text.
        /// </summary>
        public static PdfDocument Convert(Presentation.Presentation presentation)
        {
            var presentationPart = presentation.Package.PresentationPart ?? throw new InvalidDataException("The PowerPoint file has no presentation.");
            var pdf = new PdfDocument();
            foreach (var slideId in presentationPart.Presentation.SlideIdList?.Elements<PresentationXml.SlideId>() ?? Enumerable.Empty<PresentationXml.SlideId>())
            {
                var slide = (SlidePart)presentationPart.GetPartById(slideId.RelationshipId);
                pdf.AddSection(slide.Slide.Descendants<Drawing.Paragraph>()
                    .Select(p => string.Concat(p.Descendants<Drawing.Text>().Select(t => t.Text))));
            }

            return pdf;
        }
    }
}
