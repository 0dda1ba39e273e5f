using System;
using System.IO;
using System.IO.Abstractions;
using System.IO.Compression;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using CoreServices.OfficeConverterComponent;
using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Packaging;
using A = DocumentFormat.OpenXml.Drawing;
using P = DocumentFormat.OpenXml.Presentation;
using S = DocumentFormat.OpenXml.Spreadsheet;
using W = DocumentFormat.OpenXml.Wordprocessing;
using Xunit;

namespace Quality.Tests.CoreServices
{
    public class OfficeConverterTests
    {
        private readonly OfficeConverter _converter = new OfficeConverter(new FileSystem());
        private readonly string _folder = Directory.CreateTempSubdirectory().FullName;

        /// <summary>
        /// The text of a PDF: its content streams' glyph strings through the font's ToUnicode map.
        /// </summary>
        private static string PdfText(string path)
        {
            var raw = File.ReadAllBytes(path);
            var text = Encoding.Latin1.GetString(raw);
            var streams = Regex.Matches(text, "(?<!end)stream\r?\n").Select(m =>
            {
                var end = text.IndexOf("endstream", m.Index + m.Length, StringComparison.Ordinal);
                using (var zlib = new ZLibStream(new MemoryStream(raw, m.Index + m.Length, end - m.Index - m.Length), CompressionMode.Decompress))
                using (var output = new MemoryStream())
                {
                    try { zlib.CopyTo(output); } catch (InvalidDataException) { }
                    return Encoding.Latin1.GetString(output.ToArray());
                }
            }).ToList();
            var map = streams.SelectMany(s => Regex.Matches(s, "<([0-9A-F]{4})><\\1><([0-9A-F]{4})>")).GroupBy(m => m.Groups[1].Value)
                .ToDictionary(g => g.Key, g => (char)Convert.ToInt32(g.First().Groups[2].Value, 16));
            return string.Join("\n", streams.SelectMany(s => Regex.Matches(s, "<([0-9A-F]+)> Tj")).Select(m =>
                string.Concat(Enumerable.Range(0, m.Groups[1].Length / 4).Select(i => map[m.Groups[1].Value.Substring(i * 4, 4)]))));
        }

        private void AssertConverted(IConversionResult result, string text)
        {
            Assert.Equal(ConversionStatus.Successful, result.Status);
            Assert.Contains(text, PdfText(result.NewFileName));
        }

        [Fact]
        public void WordDocumentBecomesAPdfWithItsText()
        {
            var path = Path.Combine(_folder, "a.docx");
            using (var word = WordprocessingDocument.Create(path, WordprocessingDocumentType.Document))
            {
                word.AddMainDocumentPart().Document = new W.Document(new W.Body(new W.Paragraph(new W.Run(new W.Text("Crack in wall")))));
            }

            AssertConverted(_converter.WordToPdf(path), "Crack in wall");
        }

        [Fact]
        public void WorkbookBecomesAPdfWithItsCells()
        {
            var path = Path.Combine(_folder, "a.xlsx");
            using (var excel = SpreadsheetDocument.Create(path, SpreadsheetDocumentType.Workbook))
            {
                var workbook = excel.AddWorkbookPart();
                workbook.Workbook = new S.Workbook();
                var sheet = workbook.AddNewPart<WorksheetPart>();
                sheet.Worksheet = new S.Worksheet(new S.SheetData(new S.Row(new S.Cell { DataType = S.CellValues.InlineString, InlineString = new S.InlineString(new S.Text("Floor")) },
                    new S.Cell { CellValue = new S.CellValue("3") })));
                workbook.Workbook.AppendChild(new S.Sheets(new S.Sheet { Id = workbook.GetIdOfPart(sheet), SheetId = 1, Name = "S" }));
            }

            AssertConverted(_converter.ExcelToPdf(path), "Floor  3");
        }

        [Fact]
        public void PresentationBecomesAPdfWithItsSlideText()
        {
            var path = Path.Combine(_folder, "a.pptx");
            using (var pptx = PresentationDocument.Create(path, PresentationDocumentType.Presentation))
            {
                var presentation = pptx.AddPresentationPart();
                var slide = presentation.AddNewPart<SlidePart>();
                slide.Slide = new P.Slide(new P.CommonSlideData(new P.ShapeTree(new P.Shape(new P.TextBody(new A.BodyProperties(), new A.Paragraph(new A.Run(new A.Text("Slide one"))))))));
                presentation.Presentation = new P.Presentation(new P.SlideIdList(new P.SlideId { Id = 256, RelationshipId = presentation.GetIdOfPart(slide) }));
            }

            AssertConverted(_converter.PowerpointToPdf(path), "Slide one");
        }

        [Fact]
        public void AnEmptyPathCannotBeOpened()
        {
            Assert.Equal(ConversionStatus.OpenFailed, _converter.WordToPdf("").Status);
            Assert.Equal(ConversionStatus.OpenFailed, _converter.ExcelToPdf(null).Status);
        }
    }
}
