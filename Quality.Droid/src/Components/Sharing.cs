/*
 * Opens the system share chooser for several image files at once. Each path becomes a content URI
 * through the app's FileProvider, whose authority is the package name plus ".fileprovider". Read
 * permission on those URIs is granted to the receiving app.
 */
using System.Collections.Generic;
using Android.Content;
using Android.OS;
using AndroidX.Core.Content;
using Java.IO;
using Quality.Interfaces;
using Uri = Android.Net.Uri;

namespace Quality.Droid.Components
{
    public class Sharing:ISharing
    {
        public void ShareImages(string[] filenames)
        {
            var context = Android.App.Application.Context;

            var intent = new Intent(Intent.ActionSendMultiple);
            intent.SetType("image/*");
            intent.AddFlags(ActivityFlags.GrantReadUriPermission);

            var paths = new List<IParcelable>();
            foreach (var imagePath in filenames)
            {
                // A file the provider cannot map is skipped without notice, so only the files that
                // converted are shared.
                try
                {
                    var imageFile = new File(imagePath);
                    var photoURI = FileProvider.GetUriForFile(
                        context,
                        context.PackageName +
                        ".fileprovider",
                        imageFile);

                    paths.Add(photoURI);
                }
                catch (global::System.Exception)
                {
                    
                }
            }

            // When no file could be converted, no chooser is shown.
            if (paths.Count > 0)
            {
                intent.PutParcelableArrayListExtra(Intent.ExtraStream, paths);
                Intent chosenIntent = Intent.CreateChooser(intent, "Share via");
                // The chooser is started from the main activity with request code 16.
                MainActivity.Instance.StartActivityForResult(chosenIntent, 16);
            }
        }
    }
}
