// Replacement for Syncfusion XlsIO, a paid library that can't be had here: reads an Excel (.xlsx)
// workbook with DocumentFormat.OpenXml and renders each sheet's cell values into a PDF.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using DocumentFormat.OpenXml.Packaging;
using DocumentFormat.OpenXml.Spreadsheet;
using Syncfusion.Pdf;

namespace Syncfusion.XlsIO
{
    public enum ExcelOpenType
    {
        Automatic
    }

    public sealed class ExcelEngine : IDisposable
    {
        public ExcelApplication Excel { get; } = new ExcelApplication();

        public void Dispose()
        {
            foreach (var workbook in Excel.Workbooks.Opened.ToList())
            {
                workbook.Close();
            }
        }
    }

    public sealed class ExcelApplication
    {
        internal ExcelApplication()
        {
        }

        public Workbooks Workbooks { get; } = new Workbooks();
    }

    public sealed class Workbooks
    {
        internal Workbooks()
        {
        }

        internal List<Workbook> Opened { get; } = new List<Workbook>();

        /// <summary>
        /// Opens the workbook; throws when the stream holds no Excel workbook.
        /// </summary>
        public Workbook Open(Stream stream, ExcelOpenType openType)
        {
            var workbook = new Workbook(this, SpreadsheetDocument.Open(stream, false));
            Opened.Add(workbook);
            return workbook;
        }
    }

    public sealed class Workbook
    {
        private readonly Workbooks _workbooks;

        internal Workbook(Workbooks workbooks, SpreadsheetDocument package)
        {
            _workbooks = workbooks;
            Package = package;
        }

        internal SpreadsheetDocument Package { get; }

        public void Close()
        {
            Package.Dispose();
            _workbooks.Opened.Remove(this);
        }
    }
}

namespace Syncfusion.XlsIORenderer
{
    public sealed class XlsIORenderer
    {
        /// <summary>
        /// Each sheet with values starts a new page and gives one line a row, its cell values
        /// separated by spaces; a workbook without values gives a PDF without pages.
        /// </summary>
        public PdfDocument ConvertToPDF(XlsIO.Workbook workbook)
        {
            var workbookPart = workbook.Package.WorkbookPart ?? throw new InvalidDataException("The Excel file has no workbook.");
            var sharedStrings = workbookPart.SharedStringTablePart?.SharedStringTable?.Elements<SharedStringItem>().Select(s => s.InnerText).ToList();
            var pdf = new PdfDocument();
            foreach (var sheet in workbookPart.Workbook.Sheets?.Elements<Sheet>() ?? Enumerable.Empty<Sheet>())
            {
                if (!(workbookPart.GetPartById(sheet.Id) is WorksheetPart worksheetPart))
                {
                    continue;
                }

                var rows = worksheetPart.Worksheet.Descendants<Row>()
                    .Select(r => string.Join("  ", r.Elements<Cell>().Select(c => CellText(c, sharedStrings)).Where(v => v.Length > 0)))
                    .ToList();
                if (rows.Any(r => r.Length > 0))
                {
                    pdf.AddSection(rows);
                }
            }

            return pdf;
        }

        private static string CellText(Cell cell, IReadOnlyList<string> sharedStrings)
        {
            var value = cell.CellValue?.Text ?? string.Empty;
            if (cell.DataType?.Value == CellValues.SharedString)
            {
                return sharedStrings[int.Parse(value)];
            }

            if (cell.DataType?.Value == CellValues.InlineString)
            {
                return cell.InlineString?.InnerText ?? string.Empty;
            }

            if (cell.DataType?.Value == CellValues.Boolean)
            {
                return value == "1" ? "TRUE" : "FALSE";
            }

            return value;
        }
    }
}
