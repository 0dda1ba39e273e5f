using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using CoreServices.VMs;
using LocalServices.VMs.Pages;
using Newtonsoft.Json;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Quality.Views
{
    /// <summary>
    /// The photos and files of an attachment field (its AttachmentPathsVM: stored, added and removed paths), one line each.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PhotoFieldView : ContentView
    {
        private AttachmentPathsVM _paths = new AttachmentPathsVM();

        public PhotoFieldView()
        {
            InitializeComponent();
        }

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();
            (BindingContext as SimpleComponentVM)?.SetupDelegates(() => JsonConvert.SerializeObject(_paths), value =>
            {
                _paths = string.IsNullOrEmpty(value) ? new AttachmentPathsVM()
                    : value.TrimStart().StartsWith("[") ? new AttachmentPathsVM(value) : JsonConvert.DeserializeObject<AttachmentPathsVM>(value);
                Draw();
                return Task.CompletedTask;
            });
            Draw();
        }

        private void Draw()
        {
            Files.Children.Clear();
            foreach (var path in _paths.Stored.Concat(_paths.Added))
            {
                Files.Children.Add(new Label { Text = Path.GetFileName(path) });
            }
        }

        /// <summary>
        /// Adds the files as new attachments of the field; the first one's EXIF data fills the fields the form maps to it.
        /// </summary>
        public static async Task AddAsync(InlinePhotoComponentVM field, List<string> paths)
        {
            var value = field.GetValueAsString();
            var attachments = string.IsNullOrEmpty(value) ? new AttachmentPathsVM() : JsonConvert.DeserializeObject<AttachmentPathsVM>(value);
            attachments.Added.AddRange(paths);
            await field.SetValue(JsonConvert.SerializeObject(attachments));
            if (paths.Any())
            {
                await field.NewPhotoExifAvailable(HomePageViewModel.ReadPhotoMetaData(paths[0]));
            }
        }
    }
}
