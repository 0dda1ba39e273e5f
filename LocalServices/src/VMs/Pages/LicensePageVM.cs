/*
 * Shows a license text passed in by the caller, under a navigation bar with one back icon tied to
 * the base class back handler; the other toolbars and the commands are empty.
 */
using CoreServices;
using CoreServices.Base;
using CoreServices.QueryManager.Models;

namespace LocalServices.VMs.Pages
{
	public class LicensePageVM : BasePageViewModel
	{
		/// <summary>
		/// Plain auto-property set in the constructor, not kept through the base GetValue and
		/// SetValue store.
		/// </summary>
		public string LicenseText { get; set; }

		public LicensePageVM(IServicePack servicePack, string licenseText) : base(servicePack)
		{
			this.Initialize();
			this.LicenseText = licenseText;
			this.Initialize();
		}

		protected override void InitializeBottomToolBar()
		{
		}

		protected override void InitializeCommands()
		{
		}

		protected override void InitializeNavigationBar()
		{
			ToolBarViewModel toolBarViewModel = new ToolBarViewModel().AddIcon("\uF060", base.BackButtonPressed, "cancelSettingsButtonTest", CoreServices.Base.Components.ToolBar.FontAwesomeStyle.Solid, TpColors.DarkBlue);
			this.NavigationBar = new NavigationBarViewModel
			{
				LeftToolBar = toolBarViewModel
			};
			this.NavigationBar.Show();
		}

		protected override void InitializeUpperToolBar()
		{
		}
	}
}
