/*
 * Shows a PdfViewerPage by inflating a layout, placing an EvviRa PdfFragment inside it, and giving
 * the page its operations through delegates. OnElementChanged does all setup once per attached
 * page: it copies the PDF asset to external storage, builds the configuration, commits the
 * fragment, registers this renderer as the document and long-press listener, and assigns the pin,
 * save and toolbar delegates. The loaded document arrives later in OnDocumentLoaded. It is kept in
 * Document, which SavePdfDocument and the pin manager read. Page changes update CurrentPage, and
 * OnLayout stretches the inflated view to fill the renderer.
 */
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Net;
using Android.Views;
using Android.Widget;
using AndroidX.Core.Graphics.Drawable;
using AndroidX.Fragment.App;
using VelvoNia.Xamarin.Android;
using System;
using System.Collections.Generic;
using System.IO;
using EvviRa.Annotations;
using EvviRa.Annotations.Actions;
using EvviRa.Configuration;
using EvviRa.Configuration.Page;
using EvviRa.Document;
using EvviRa.Listeners;
using EvviRa.Preferences;
using EvviRa.UI;
using EvviRa.UI.SpecialMode.Controller;
using Quality.Droid;
using Quality.Droid.Components;
using Quality.Views;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using Xamarin.Forms.Platform.Android.AppCompat;
using Color = Android.Graphics.Color;
using File = Java.IO.File;
using Object = Java.Lang.Object;
using View = Android.Views.View;

namespace Quality.Droid
{
    /// <summary>
    /// Hosts a EvviRa PdfFragment inside a Forms page, wires the page's delegates to it, and
    /// listens for document loading and long presses.
    /// </summary>
    public class PdfViewerPageRenderer : PageRenderer, IDocumentListener, IOnDocumentLongPressListener
    {
        /// <summary>
        /// Assigned only in OnDocumentLoaded, so anything that reads it, including SavePdfDocument,
        /// must run after the document has loaded.
        /// </summary>
        private IPdfDocument Document;
        private PdfFragment fragment;
        private AnnotationBarManager _AnnotationBarManager;
        private PdfConfiguration configuration;
        private MainActivity activity;
        /// <summary>
        /// Inflated without attaching, then added at the end of OnElementChanged; it holds
        /// fragmentContainer, the slot the PdfFragment is placed into.
        /// </summary>
        private View view;
        private System.Action _documentLoadedDelegate;

        public PdfViewerPageRenderer(Context context) : base(context)
        {
        }

        /// <summary>
        /// Copies the named asset into the app's external files directory in 2048-byte chunks and
        /// returns a file URI for the copy. If a file with that name already exists, it is reused
        /// without checking its contents, so a changed asset does not overwrite an earlier copy.
        /// </summary>
        public static Android.Net.Uri ExtractAsset(Context ctx, string assetName)
        {
            String outPath = System.IO.Path.Combine(ctx.GetExternalFilesDir(null).AbsolutePath, assetName);
            if (!System.IO.File.Exists(outPath))
            {
                using (BinaryReader reader = new BinaryReader(ctx.Assets.Open(assetName)))
                {
                    using (BinaryWriter writer = new BinaryWriter(new System.IO.FileStream(outPath, FileMode.Create)))
                    {
                        int len;
                        byte[] buf = new byte[2048];
                        while ((len = reader.Read(buf, 0, buf.Length)) > 0)
                        {
                            writer.Write(buf, 0, len);
                        }
                    }
                }
            }

            File file = new File(outPath);
            return global::Android.Net.Uri.FromFile(file);
        }

        protected override void OnElementChanged(ElementChangedEventArgs<Page> e)
        {
            base.OnElementChanged(e);


            // Setup runs only when a page is first attached; when the element is replaced or
            // removed, the method returns without building anything.
            if (e.OldElement != null || Element == null)
            {
                return;
            }

            activity = Context as MainActivity;
            view = activity.LayoutInflater.Inflate(Resource.Layout.fragment, this, false);

            // load file
            var pdfViewerPage = Element as PdfViewerPage;
            // With a missing page or empty path, the page is told through PathFailed, and no
            // fragment or delegates are created.
            if (string.IsNullOrEmpty(pdfViewerPage?.PdfFilePath))
            {
                pdfViewerPage?.PathFailed();
                return;
            }

            //note: pdfDocument must be in assets folder
            Android.Net.Uri pdfDocument = ExtractAsset(Context, pdfViewerPage.PdfFilePath);


            // Stored so that OnDocumentLoaded can notify the page once EvviRa has opened the
            // file.
            _documentLoadedDelegate = pdfViewerPage.OnDocumentLoaded;

            var tools = new List<AnnotationTool>
            {
                AnnotationTool.Signature,
                AnnotationTool.Freetext,
                AnnotationTool.Ink,
                AnnotationTool.Line,
                AnnotationTool.Circle,
                AnnotationTool.Square,
                AnnotationTool.Eraser,
                AnnotationTool.Image,
                AnnotationTool.Camera
            };
            // Autosave is off, so edits reach the file only through SaveIfModified in
            // SavePdfDocument.
            configuration = new PdfConfiguration.Builder()
                .ScrollDirection(PageScrollDirection.Horizontal)
                .AutosaveEnabled(false)
                .EnableAnnotationEditing()
                .EnabledAnnotationTools(tools)
                .Build();

            EvviRaPreferences preferences =
                EvviRaPreferences.Get(Android.App.Application.Context);
            preferences.SetAnnotationCreator("");

            fragment = PdfFragment.NewInstance(pdfDocument, configuration);
            // Creates a new tool sub bar manager.
            _AnnotationBarManager = new AnnotationBarManager(fragment, activity);

            // Commit schedules the transaction instead of running it at once, so the listeners
            // added just below are registered before the fragment starts loading.
            activity.SupportFragmentManager
                .BeginTransaction()
                .Replace(Resource.Id.fragmentContainer, fragment)
                .Commit();
            fragment.AddDocumentListener(this);
            fragment.SetOnDocumentLongPressListener(this);

            // Document and CurrentPage are passed as lambdas because Document is still null here;
            // the pin manager reads both at the moment it is called.
            var pinAnnotationManager = new PinAnnotationManager(fragment, Context, () => Document, Resources,
                () => this.CurrentPage);
            
            // These delegates let the shared page drive pins, saving, bitmap rendering and the
            // annotation toolbar without depending on Android types.
            pdfViewerPage.OnBackPressed = OnBackPressed;
            pdfViewerPage.BitmapSaveDelegate = pinAnnotationManager.RenderCurrentPageToBitmap;
            pdfViewerPage.DropPinDelegate = pinAnnotationManager.PutPinInScreenCenter;
            pdfViewerPage.LockPinDelegate = pinAnnotationManager.AndroidLockAnnotation;
            pdfViewerPage.PutInitialPinDelegate = pinAnnotationManager.PutInitialPin;
            pdfViewerPage.PdfSaveDelegate = SavePdfDocument;
            pdfViewerPage.SignupDocumentDelegate = SignupDocument;
            pdfViewerPage.ToggleDrawingToolsDelegate = _AnnotationBarManager.ToggleCreateAnntotationToolbar;
            (Element as PdfViewerPage).OnBackPressed = OnBackPressed;
            // Added last, after the fragment transaction and all delegates are set up.
            this.AddView(view);
        }

        /// <summary>
        /// Writes the document only if it has unsaved changes. It returns the page's PdfFilePath
        /// unchanged, which is the asset name and not the path of the extracted copy the document
        /// was opened from.
        /// </summary>
        private string SavePdfDocument()
        {
            var pdfFilePath = (Element as PdfViewerPage).PdfFilePath;
            Document.SaveIfModified();
            return pdfFilePath;
        }

        private void SignupDocument()
        {
        }

        public bool OnBackPressed()
        {
            return false;
        }

        /// <summary>
        /// Measures the inflated view exactly to the renderer's size and places it at the
        /// renderer's own origin. For example, l=0, t=200, r=1080, b=2000 gives a 1080×1800 view at
        /// (0,0).
        /// </summary>
        protected override void OnLayout(bool changed, int l, int t, int r, int b)
        {
            base.OnLayout(changed, l, t, r, b);
            var msw = MeasureSpec.MakeMeasureSpec(r - l, MeasureSpecMode.Exactly);
            var msh = MeasureSpec.MakeMeasureSpec(b - t, MeasureSpecMode.Exactly);

            view.Measure(msw, msh);
            view.Layout(0, 0, r - l, b - t);
        }

        private void CreateNoteAnnotation(int pageIndex)
        {
            RectF boundingBox = new RectF(180, 692, 180 + 32, 692 - 32);
            String contents = "This is note annotation was created from code.";
            String iconName = "Cross";
            int color = (int)Color.Green;

            NoteAnnotation note = new NoteAnnotation(pageIndex, boundingBox, contents, iconName);
            note.Color = color; // use green Color.GREEN as black might be too dark.

            fragment.AddAnnotationToPage(note, false);
        }

        /// <summary>
        /// Stores the document first, so the page's loaded callback can already use the save and
        /// pin delegates that read it.
        /// </summary>
        public void OnDocumentLoaded(IPdfDocument document)
        {
            Document = document;
            _documentLoadedDelegate?.Invoke();
        }

        public void OnDocumentLoadFailed(Java.Lang.Throwable exception)
        {
        }

        public bool OnDocumentSave(IPdfDocument document, DocumentSaveOptions saveOptions)
        {
            return true;
        }

        public void OnDocumentSaved(IPdfDocument document)
        {
        }

        public void OnDocumentSaveFailed(IPdfDocument document, Java.Lang.Throwable exception)
        {
        }

        public void OnDocumentSaveCancelled(IPdfDocument document)
        {
        }

        public bool OnPageClick(IPdfDocument document, int pageIndex, MotionEvent @event, PointF pagePosition,
            Annotation pclickedAnnotation4)
        {
            return false;
        }

        public bool OnDocumentClick()
        {
            return false;
        }

        public int CurrentPage { get; set; }

        /// <summary>
        /// Holds the page index reported by EvviRa; the pin manager reads it through the lambda
        /// given in OnElementChanged.
        /// </summary>
        public void OnPageChanged(IPdfDocument document, int pageIndex)
        {
            CurrentPage = pageIndex;
        }

        public void OnDocumentZoomed(IPdfDocument document, int pageIndex, float scaleFactor)
        {
        }

        public void OnPageUpdated(IPdfDocument document, int pageIndex)
        {
        }

        //note: this event is not triggered when screen is zoomed
        public bool OnDocumentLongPress(IPdfDocument document, int pageIndex, MotionEvent @event, PointF pagePosition,
            Annotation longPressedAnnotation)
        {
            // Haptic feedback is given only while the fragment has a view.
            if (fragment.View != null)
            {
                fragment.View.PerformHapticFeedback(FeedbackConstants.LongPress);
            }

            // A long press on a URI link shows its target and consumes the event. Everything else
            // returns false so EvviRa applies its default handling.
            if (longPressedAnnotation is LinkAnnotation)
            {
                var linkAnnotation = (LinkAnnotation)longPressedAnnotation;
                var action = linkAnnotation?.Action;
                // Links with any other action type, and links with no action, fall through to the
                // final return.
                if (action != null && action.Type == ActionType.Uri)
                {
                    // The ActionType.Uri check above is what makes this cast to UriAction valid;
                    // the toast shows the raw URI text.
                    var uri = ((UriAction)action).Uri;
                    Toast.MakeText(Context, uri, ToastLength.Long).Show();

                    return true;
                }
            }

            return false;
        }

        private Drawable TintDrawable(Drawable drawable, int tint)
        {
            Drawable tintedDrawable = DrawableCompat.Wrap(drawable);
            DrawableCompat.SetTint(tintedDrawable, tint);
            return tintedDrawable;
        }


        IPdfDocument GetDocument()
        {
            return Document;
        }

        int GetCurrentPage()
        {
            return CurrentPage;
        }
    }
}
