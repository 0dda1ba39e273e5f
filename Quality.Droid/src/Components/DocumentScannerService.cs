/*
 * Runs the document scanner UI, gathers the scanned pages and builds one A4 PDF from their
 * document images. It then copies that PDF to a uniquely named file in app storage and returns
 * that file's path. A scan that does not return Ok yields an empty string. If a page view model is
 * given, it shows a localised wait indicator while the PDF is built.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Android.Content;
using AndroidX.Core.Content;
using Autofac;
using CoreServices.ViewModels;
using Javax.Crypto;
using EvviRa.Document;
using ScanbotSDK.Xamarin.Forms;
using VelvoNia.Xamarin.StartPage.ViewModels;
using Uri = Android.Net.Uri;

namespace Quality.Droid.Components
{
    using VelvoNia.Xamarin.StartPage.Helpers;
    using CoreServices;
    using CoreServices.Interfaces;
    using CoreServices.Base;
    using Xamarin.Forms;

    public class DocumentScannerService : IDocumentScannerService
    {
        // Read more about configuration: https://docs.scanbot.io/document-scanner-sdk/xamarin/scanning/#configuration
        DocumentScannerConfiguration _configuration;

        /// <summary>
        /// FitIn preview mode is the only setting changed from the configuration defaults.
        /// </summary>
        public DocumentScannerService()
        {
            _configuration = new DocumentScannerConfiguration
            {
                CameraPreviewMode = CameraPreviewMode.FitIn, //Set default as Fitin (Better to see the all data)
            };
        }

        /// <summary>
        /// Support is always reported; no device check is made.
        /// </summary>
        public bool IsScannerSupported()
        {
            return true;
        }

        public async Task<string> ScanDocument(BasePageViewModel viewModel = null)
        {
            List<IScannedPage> scannedPages = new List<IScannedPage>();

            var result =
                await SBSDK.UI.LaunchDocumentScannerAsync(_configuration);

            string pdfPath = string.Empty;
            if (result.Status == OperationResult.Ok)
            {
                 viewModel?.ActivityIndicator.ShowLocalised("wait");
                foreach (var page in result.Pages)
                {
                    scannedPages.Add(page);
                }

                // Pages whose Document image is null are left out of the PDF.
                var pageImages = scannedPages.Select(p=>p.Document).Where(image=>image!=null);
                System.Uri filePath = await SBSDK.Operations.CreatePdfAsync(pageImages, ScanbotSDK.Xamarin.PDFPageSize.A4);

                //Copy the PDF files for displaying in PDF viewer.
                pdfPath =FileStorageService.AbsolutePath(String.Format("scanned_document_{0}.pdf", Guid.NewGuid()));
                FileStorageService.CopyFile(filePath.AbsolutePath,pdfPath);
                 
                // Cleanup is called only after the PDF has been copied out to the app's own path.
                await SBSDK.Operations.CleanUp();
            }
            
            return pdfPath;
        }
    }
}
