/*
 * Reports what this Android device can do with images: which image MIME types it accepts, whether
 * it can show large images, the GPU's maximum texture size and its total RAM. The constructor adds
 * the same eight image MIME types to both lists kept by the base class. MaxTextureSize builds a
 * temporary offscreen OpenGL ES 2 context on the UI thread, reads the limit and tears the context
 * down again. It blocks its caller until that work has finished. GetDeviceRamSize reads memory
 * figures from the system activity manager.
 */
using System.Collections.Generic;
using System.Threading;
using Android.Content;
using Android.Opengl;
using Android.OS;
using CoreServices.Interfaces;
using IdentityModel.OidcClient;
using Plugin.CurrentActivity;
using Quality.Services;

namespace Quality.Droid.Components
{
    public class Capabilities : CapabilitiesBase, ICapabilities
    {
        /// <summary>
        /// After the constructor, the field is not read again; only its entries are passed on to
        /// the base-class lists.
        /// </summary>
        private readonly List<string> _imagetypes;

        public Capabilities()
        {
            _imagetypes = new List<string>
            {
                "image/jpg",
                "image/jpeg",
                "image/pjpeg",
                "image/bmp",
                "image/x-windows-bmp",
                "image/gif",
                "image/png",
                "image/webp"
            };
            // Each of the eight types is added both to the general list and to the image-only
            // list.
            SupportedMimeTypes.AddRange(_imagetypes);
            SupportedImageMimeTypes.AddRange(_imagetypes);
        }

        /// <summary>
        /// True on Android 8.0 (API 26) and later.
        /// </summary>
        public bool CanShowBigImages => Build.VERSION.SdkInt >= BuildVersionCodes.O;

        public int MaxTextureSize()
        {

            // This one-element array lets the UI-thread lambda write a value that the calling
            // thread reads after the wait. It stays 0 if no matching config is found.
            int[] maxTextureSize = new int[1];
            var done = new ManualResetEventSlim(false);
            // RunOnUiThread may queue the work when called off the UI thread, so the caller waits
            // until it has finished before reading the result.
            CrossCurrentActivity.Current.Activity.RunOnUiThread(() =>
            {
                EGLDisplay eglDisplay = null;
                EGLSurface eglSurface = null;
                EGLContext eglContext = null;

                try
                {
                    // The steps below follow EGL's required order: get and initialize the display,
                    // choose a config, create a surface and context, then make the context
                    // current.
                    eglDisplay = EGL14.EglGetDisplay(EGL14.EglDefaultDisplay);

                    int[] versions = new int[2];
                    // Initialize writes the major EGL version into versions[0] and the minor
                    // version into versions[1].
                    EGL14.EglInitialize(eglDisplay, versions, 0, versions, 1);

                    // The attributes ask for an RGB colour buffer at level 0 that can render
                    // OpenGL ES 2 to a pbuffer (offscreen) surface.
                    int[] configAttributes = new int[] {
                        EGL14.EglColorBufferType, EGL14.EglRgbBuffer,
                        EGL14.EglLevel, 0,
                        EGL14.EglRenderableType, EGL14.EglOpenglEs2Bit,
                        EGL14.EglSurfaceType, EGL14.EglPbufferBit,
                        EGL14.EglNone
                    };

                    EGLConfig[] eglConfigs = new EGLConfig[1];

                    int[] numConfigs = new int[1];
                    EGL14.EglChooseConfig(eglDisplay, configAttributes, 0, eglConfigs, 0, 1, numConfigs, 0);
                    // This early return still runs the finally block, which releases the display
                    // and signals done, so the method returns 0.
                    if (numConfigs[0] == 0)
                    {
                        return;
                    }

                    EGLConfig eglConfig = eglConfigs[0];

                    // A 64x64 pbuffer is enough, because the query only needs a current context
                    // and nothing is drawn.
                    int[] surfaceAttributes = {
                        EGL14.EglWidth, 64,
                        EGL14.EglHeight, 64,
                        EGL14.EglNone
                    };
                    eglSurface = EGL14.EglCreatePbufferSurface(eglDisplay, eglConfig, surfaceAttributes, 0);

                    int[] contextAttributes = {
                        EGL14.EglContextClientVersion, 2,
                        EGL14.EglNone
                    };
                    eglContext = EGL14.EglCreateContext(eglDisplay, eglConfig, EGL14.EglNoContext, contextAttributes, 0);

                    // The context must be current on this thread before any GLES20 call, or the
                    // query has no context to read from.
                    EGL14.EglMakeCurrent(eglDisplay, eglSurface, eglSurface, eglContext);

                    GLES20.GlGetIntegerv(GLES20.GlMaxTextureSize, maxTextureSize, 0);
                }
                finally
                {
                    // Cleanup unbinds the context first, then destroys the context and surface,
                    // and terminates the display last.
                    if (eglDisplay != null)
                    {
                        EGL14.EglMakeCurrent(eglDisplay, EGL14.EglNoSurface, EGL14.EglNoSurface, EGL14.EglNoContext);
                        if (eglContext != null)
                        {
                            EGL14.EglDestroyContext(eglDisplay, eglContext);
                        }

                        if (eglSurface != null)
                        {
                            EGL14.EglDestroySurface(eglDisplay, eglSurface);
                        }

                        EGL14.EglTerminate(eglDisplay);
                    }
                    // The event is set inside finally so the waiting caller is released even if an
                    // EGL call throws; without it, done.Wait would never return.
                    done.Set();
                }
            });

            // If this method is itself called on the UI thread, RunOnUiThread runs the action at
            // once, so the event is already set here.
            done.Wait();
            return maxTextureSize[0];
        }

        public MemorySize GetDeviceRamSize()
        {
            // If the cast gives null, GetMemoryInfo is skipped and mi keeps its default values.
            var activityService = MainActivity.Instance.GetSystemService(Context.ActivityService) as Android.App.ActivityManager;
            var mi = new Android.App.ActivityManager.MemoryInfo();
            activityService?.GetMemoryInfo(mi);
            // TotalMem is the device's total memory in bytes, not its free memory; the value is
            // passed to MemorySize unchanged.
            var availableMegs = mi.TotalMem;
            return new MemorySize(availableMegs);
        }
    }
}
