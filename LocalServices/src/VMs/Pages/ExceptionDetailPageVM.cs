/*
 * Shows the outcome of an upload that the server partly refused. The UploadResult passed to the
 * constructor is kept, and NotUploadedDocuments reads its refused-document list on each access,
 * falling back to an empty list when the details are null. Only the navigation bar is built, with
 * one back icon; the command and toolbar hooks stay empty.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using CoreServices;
using CoreServices.Base;
using CoreServices.Interfaces.Exception;
using CoreServices.QueryManager.Models;

namespace LocalServices.VMs.Pages
{
	public class ExceptionDetailPageVM : BasePageViewModel
	{
		public ExceptionDetailPageVM(IServicePack servicePack, UploadResult uploadResult) : base(servicePack)
		{
			// Stored before Initialize runs, so the result is in place before the page sets itself
			// up.
			this._uploadResult = uploadResult;
			this.Initialize();
		}

		/// <summary>
		/// The documents the server refused, each with its number and the server's reason.
		/// </summary>
		public List<DetailsStructure> NotUploadedDocuments => _uploadResult.UploadDetailsStructure?.NotUploadedDocuments ?? new List<DetailsStructure>();

		private Task<string> GetSpecialInfoAboutDocumentAsync(string id)
		{
			return null;
		}

		protected override void InitializeCommands()
		{
		}

		protected override void InitializeNavigationBar()
		{
			// The back icon runs the base class back handler.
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

		protected override void InitializeBottomToolBar()
		{
		}

		private UploadResult _uploadResult;
	}
}
