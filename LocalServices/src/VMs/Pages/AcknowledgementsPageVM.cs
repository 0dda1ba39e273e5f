/*
 * Holds a fixed credits list for display, built in the constructor between two Initialize calls,
 * where each row is its own small view model carrying a tap command. A row's command navigates to
 * a license page by the resource id the row was built with. The page itself adds only a back icon
 * to its navigation bar and defines no commands of its own.
 */
using System.Collections.ObjectModel;
using System.Windows.Input;
using CoreServices;
using CoreServices.Base;
using CoreServices.Base.Components.ToolBar;

namespace LocalServices.VMs.Pages
{
    /// <summary>
    /// Lists third-party libraries with their authors, and each entry opens its license text.
    /// </summary>
    public class AcknowledgementsPageVM : BasePageViewModel
    {
        /// <summary>
        /// A plain auto-property rather than a SetValue-backed one, filled once in the constructor
        /// after the first Initialize call, so it is still null while that call runs.
        /// </summary>
        public ObservableCollection<LibraryItem> LibrariesList { get; set; }

        public AcknowledgementsPageVM(IServicePack servicePack) : base(servicePack)
        {
            // Initialize runs both before and after the list is built, so every initialize
            // override runs twice for this page.
            Initialize();
            // Entries with a null resource id have no license page, and tapping them does nothing.
            LibrariesList = new ObservableCollection<LibraryItem>()
            {
                new LibraryItem(servicePack, "Exiflib.PCL", "Shawn Anderson", "apache2.license"),
                new LibraryItem(servicePack, "FFImageLoading Plugin for Xamarin Forms", "Fabien Molinet and Daniel Luberda", "ffimage.license"),
                new LibraryItem(servicePack, "Font Awesome", "Dave Gandy", "ofl.license"),
                new LibraryItem(servicePack, "Font Inconsolata", "The Inconsolata Project Authors", "ofl.license"),
                new LibraryItem(servicePack, "GMImagePicker.Xamarin", "Roy Cornelissen", "gmpicker.license"),
                new LibraryItem(servicePack, "Media Plugin for Xamarin and Windows", "James Montemagno", "mediaplugin.license"),
                new LibraryItem(servicePack, "MR.Gestures", "Michael Rumpler", null),
                new LibraryItem(servicePack, "Permissions Plugin for Xamarin", "James Montemagno", "mediaplugin.license"),
                new LibraryItem(servicePack, "EvviRa", "EvviRa GmbH", null),
                new LibraryItem(servicePack, "Scanbot", "doo GmbH", null),
                new LibraryItem(servicePack, "Plugin.Fingerprint", "Sven-Michael Stübe", "fingerprint.license")
            };
            Initialize();
        }

        /// <summary>
        /// Empty, so the BackButtonPressed bound in the navigation bar is not assigned on this
        /// page; each license tap is handled by the row's own command instead.
        /// </summary>
        protected override void InitializeCommands()
        {
            
        }

        protected override void InitializeNavigationBar()
        {
            ToolBarViewModel leftToolBar = new ToolBarViewModel().AddIcon(FontAwesomeIcons.far_uniF060,
                                                                          BackButtonPressed,
                                                                          "cancelSettingsButtonTest",
                                                                          FontAwesomeStyle.Solid,
                                                                          TpColors.PrimaryOnDarkColor);

            // No title is set, unlike the about page, so the bar carries only the back icon.
            NavigationBar = new NavigationBarViewModel {LeftToolBar = leftToolBar};
            NavigationBar.Show();
        }

        protected override void InitializeUpperToolBar()
        {
        }

        protected override void InitializeBottomToolBar()
        {
        }

        /// <summary>
        /// One credit row; tapping opens the license page only when a resource id is set.
        /// </summary>
        public class LibraryItem : BaseViewModel
        {
            public string DisplayName { get; set; }
            public string Author { get; set; }
            public string ResourceId { get; set; }
            public ICommand TapCommand { get; set; }

            /// <summary>
            /// The service pack is used only to reach navigation inside the tap command; the base
            /// view model is built with its parameterless constructor.
            /// </summary>
            public LibraryItem(IServicePack servicePack, string displayName, string author, string resourceId)
            {
                DisplayName = displayName;
                Author = author;
                ResourceId = resourceId;

                // The command and its name capture the constructor argument, not the ResourceId
                // property, so later changes to ResourceId do not change where a tap goes; a null
                // id makes the name end right after the colon and space.
                TapCommand = new SequentialCommand(async () =>
                                                   {
                                                       if (resourceId != null) await servicePack.NavigationService.GoToLicensePageAsync(resourceId);
                                                   },
                                                   CommandMode.RunOneAtTheTime,
                                                   name: "License element id: " + resourceId);
            }
        }
    }
}
