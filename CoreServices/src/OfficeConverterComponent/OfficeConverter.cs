/*
 * Converts Word, Excel and PowerPoint files to PDF with the Syncfusion libraries, doing all file
 * access through the injected IFileSystem. The PDF is written beside the source, at the source
 * path plus ".pdf". Each public method starts at OpenFailed and returns Successful at once if that
 * PDF already exists. Otherwise the status moves forward as stages pass: ConversionFailed, then
 * SaveFailed, then Successful once the PDF is written. Exceptions from opening, converting and
 * saving are logged and show up only in the status. Word and Excel build a PdfDocument and hand it
 * to SavePdf, while PowerPoint writes its output stream itself and deletes a partial file when it
 * fails.
 */
using System;
using System.IO;
using System.IO.Abstractions;
using Syncfusion.DocIO.DLS;
using Syncfusion.DocIORenderer;
using Syncfusion.OfficeChart;
using Syncfusion.Pdf;
using Syncfusion.Presentation;
using Syncfusion.PresentationToPdfConverter;
using Syncfusion.XlsIO;
using Syncfusion.XlsIORenderer;
using VelvoNia.Common;

namespace CoreServices.OfficeConverterComponent
{
    public sealed class OfficeConverter : IOfficeConverter
    {
        private readonly IFileSystem _fileSystem;

        public OfficeConverter(IFileSystem fileSystem)
        {
            _fileSystem = fileSystem;
        }

        public IConversionResult WordToPdf(string filePath)
        {
            // OpenFailed is also the answer for a null or empty path, since nothing can be opened.
            var conversionResult = new ConversionResult {Status = ConversionStatus.OpenFailed};
            if (string.IsNullOrEmpty(filePath))
            {
                return conversionResult;
            }

            // An existing PDF at the target path counts as a finished conversion, and the source
            // is neither opened nor compared with it.
            conversionResult.NewFileName = GetNewFilename(filePath);
            if (_fileSystem.File.Exists(conversionResult.NewFileName))
            {
                conversionResult.Status = ConversionStatus.Successful;
                return conversionResult;
            }

            PdfDocument doc = null;
            // Open throws if the source is missing; that is logged and the result keeps OpenFailed.
            var fileStream = OpenSource(filePath, "Word");
            if (fileStream == null)
            {
                return conversionResult;
            }

            // The stream stays open until the renderer has produced the PDF, then is disposed
            // before saving.
            using (fileStream)
            {
                // This is set only after the open succeeded, so a missing source still reports
                // OpenFailed.
                conversionResult.Status = ConversionStatus.ConversionFailed;

                try
                {
                    using (var wordDocument = new WordDocument(fileStream, Syncfusion.DocIO.FormatType.Automatic))
                    {
                        using (var render = new DocIORenderer())
                        {
                            // Charts in the document are drawn into the PDF as JPEG images.
                            render.Settings.ChartRenderingOptions.ImageFormat = ExportImageFormat.Jpeg;
                            doc = render.ConvertToPDF(wordDocument);
                        }
                    }
                }
                catch (Exception e)
                {
                    Logger.Error("Word conversion failed", e);
                }
            }

            // doc stays null when the conversion threw, leaving the status at ConversionFailed.
            if (doc != null)
            {
                conversionResult.Status = ConversionStatus.SaveFailed;
                conversionResult.NewFileName = GetNewFilename(filePath);
                SavePdf(doc, conversionResult, "Word");

                // The PDF is closed and disposed whether or not SavePdf managed to write it.
                doc.Close();
                doc.Dispose();
            }

            return conversionResult;
        }

        public IConversionResult ExcelToPdf(string filePath)
        {
            var conversionResult = new ConversionResult {Status = ConversionStatus.OpenFailed};
            if (string.IsNullOrEmpty(filePath))
            {
                return conversionResult;
            }

            // This is set before the file is opened, so an unreadable Excel source ends as
            // ConversionFailed rather than OpenFailed.
            conversionResult.Status = ConversionStatus.ConversionFailed;
            conversionResult.NewFileName = GetNewFilename(filePath);
            if (_fileSystem.File.Exists(conversionResult.NewFileName))
            {
                conversionResult.Status = ConversionStatus.Successful;
                return conversionResult;
            }

            PdfDocument doc = null;
            try
            {
                using (var excelEngine = new ExcelEngine())
                {
                    var application = excelEngine.Excel;
                    using (var fileStream = _fileSystem.File.Open(filePath, FileMode.Open))
                    {
                        // Automatic lets the engine detect the workbook format from the stream.
                        var workbook = application.Workbooks.Open(fileStream, ExcelOpenType.Automatic);
                        var render = new XlsIORenderer();
                        doc = render.ConvertToPDF(workbook);
                        // The workbook is closed before the stream and the engine are disposed.
                        workbook.Close();
                    }
                }
            }
            catch (Exception e)
            {
                Logger.Error("Excel conversion failed", e);
            }

            // A PDF with no pages is not saved and the status stays ConversionFailed.
            if (doc != null && doc.PageCount > 0)
            {
                conversionResult.Status = ConversionStatus.SaveFailed;
                SavePdf(doc, conversionResult, "Excel");
            }

            // Null-conditional, because doc is null whenever opening or conversion threw.
            doc?.Close();
            doc?.Dispose();
            return conversionResult;
        }

        public IConversionResult PowerpointToPdf(string filePath)
        {
            var conversionResult = new ConversionResult {Status = ConversionStatus.OpenFailed};
            if (string.IsNullOrEmpty(filePath))
            {
                return conversionResult;
            }

            conversionResult.NewFileName = GetNewFilename(filePath);
            if (_fileSystem.File.Exists(conversionResult.NewFileName))
            {
                conversionResult.Status = ConversionStatus.Successful;
                return conversionResult;
            }

            // A missing source is logged and the result keeps OpenFailed.
            var fileStream = OpenSource(filePath, "Powerpoint");
            if (fileStream == null)
            {
                return conversionResult;
            }

            using (fileStream)
            {
                // As with Word, this is set only after the source opened, so a missing source
                // stays OpenFailed.
                conversionResult.Status = ConversionStatus.ConversionFailed;

                try
                {
                    using (var presentation = Presentation.Open(fileStream))
                    {
                        // The output file is created before conversion starts, so a failure here
                        // can leave a partial file behind.
                        using (var stream = _fileSystem.File.Open(conversionResult.NewFileName, FileMode.Create))
                        {
                            using (var doc = PresentationToPdfConverter.Convert(presentation))
                            {
                                doc.Save(stream);
                                doc.Close();
                                // Successful is set only after Save returns, so the catch below
                                // can tell a complete file from a partial one.
                                conversionResult.Status = ConversionStatus.Successful;
                            }
                        }
                    }
                }
                catch (Exception e)
                {
                    Logger.Error("Powerpoint conversion failed", e);
                    // A partial output is deleted so that a later call does not take it for a
                    // finished PDF through the existence check. A file whose save had already
                    // succeeded is kept.
                    if (conversionResult.Status != ConversionStatus.Successful && _fileSystem.File.Exists(conversionResult.NewFileName))
                    {
                        _fileSystem.File.Delete(conversionResult.NewFileName);
                    }
                }
            }

            return conversionResult;
        }

        /// <summary>
        /// Null when the source cannot be opened; the failure is logged.
        /// </summary>
        private Stream OpenSource(string filePath, string kind)
        {
            try
            {
                // FileMode.Open throws if the file is missing, and the caller owns the returned
                // stream and disposes it.
                return _fileSystem.File.Open(filePath, FileMode.Open);
            }
            catch (Exception e)
            {
                Logger.Error(kind + " source could not be opened", e);
                return null;
            }
        }

        /// <summary>
        /// Sets Successful once the PDF is written; a failure is logged and leaves the status as
        /// it was.
        /// </summary>
        private void SavePdf(PdfDocument doc, ConversionResult conversionResult, string kind)
        {
            try
            {
                // FileMode.Create replaces any file already at the target path.
                using (var stream = _fileSystem.File.Open(conversionResult.NewFileName, FileMode.Create))
                {
                    doc.Save(stream);
                    conversionResult.Status = ConversionStatus.Successful;
                }
            }
            catch (Exception e)
            {
                Logger.Error(kind + " save failed", e);
            }
        }

        /// <summary>
        /// The ".pdf" is appended rather than swapped in, so "report.docx" becomes
        /// "report.docx.pdf" and sources with different extensions never share a target.
        /// </summary>
        private string GetNewFilename(string filePath)
        {
            return filePath + ".pdf";
        }
    }
}
