/*
 * Backs an about page that shows a localized version label, puts a back icon in the navigation bar
 * and offers a command that opens the acknowledgements page.
 */
using CoreServices;
using CoreServices.Base;
using CoreServices.Base.Components.ToolBar;
using System.Windows.Input;

namespace LocalServices.VMs.Pages
{
    public class AboutPageVM : BasePageViewModel
    {
        /// <summary>
        /// The getter builds the text afresh on every read from the localized "version" label, ": "
        /// and the release version.
        /// </summary>
        public string     Version                   { get => TranslationService.Localize("version") + ": " + AppDetailService.GetReleaseVersion(); set => SetValue(value, "Version"); }
        public ICommand GoToAcknowledgmentsPageCommand { get; set; }

        public AboutPageVM(IServicePack servicePack) : base(servicePack)
        {
            Initialize();
        }

        protected override void InitializeCommands()
        {
            // Passes the navigation method itself, so each run of the command opens the
            // acknowledgements page.
            GoToAcknowledgmentsPageCommand = new SequentialCommand(NavigationService.GoToAcknowledgementsPageAsync, name: "Acknowledgements button");
        }

        /// <summary>
        /// This page adds nothing to the bottom or upper toolbars.
        /// </summary>
        protected override void InitializeBottomToolBar()
        {
        }

        protected override void InitializeNavigationBar()
        {
            // BackButtonPressed is inherited; it is not assigned in this class.
            ToolBarViewModel leftToolBar = new ToolBarViewModel().AddIcon(FontAwesomeIcons.far_uniF060,
                                                                          BackButtonPressed,
                                                                          "cancelSettingsButtonTest",
                                                                          FontAwesomeStyle.Solid,
                                                                          TpColors.PrimaryOnDarkColor);

            NavigationBar = new NavigationBarViewModel {Title = TranslationService.Localize("about"), LeftToolBar = leftToolBar};
            NavigationBar.Show();
        }

        protected override void InitializeUpperToolBar()
        {
        }
    }
}
