/*
 * Backs the filter page. A strategy object supplies the title and the right-hand toolbar, while
 * this class builds the back icon and the reset-all button state from the criteria count passed
 * in. The constructor sets the button text before calling Initialize, so the three bound values
 * are ready before the navigation bar is built.
 */
using System.Windows.Input;
using CoreServices;
using CoreServices.Base;
using LocalServices.Strategies;

namespace LocalServices.VMs.Pages
{
	public partial class FilterPageViewModel : BasePageViewModel
	{
		public string ResetAllButtonText
		{
			get
			{
				return base.GetValue<string>();
			}
			set
			{
				base.SetValue(value);
			}
		}

		public int NumberOfActiveFilterCriteria
		{
			get
			{
				return base.GetValue<int>();
			}
			set
			{
				base.SetValue(value);
			}
		}

		public bool IsResetAllButtonEnabled
		{
			get
			{
				return base.GetValue<bool>();
			}
			set
			{
				base.SetValue(value);
			}
		}

		public FilterPageViewModel(ICommand backCommand, IFilterStrategy filterStrategy, IServicePack servicePack, ITranslationService translationService, int numberOfCurrentCriteria) : base(servicePack)
		{
			this._backCommand = backCommand;
			this._filterStrategy = filterStrategy;
			this._translationService = translationService;
			this._numberOfCurrentCriteria = numberOfCurrentCriteria;
			this.SetResetAllButtonText();
			this.Initialize();
		}

		/// <summary>
		/// With a count of 3, the button is enabled, NumberOfActiveFilterCriteria becomes 3, and
		/// the localized ResetAll text is formatted with 3. A count of zero or less disables the
		/// button and shows NoFilterSelected, leaving NumberOfActiveFilterCriteria at its earlier
		/// value.
		/// </summary>
		private void SetResetAllButtonText()
		{
			if (this._numberOfCurrentCriteria > 0)
			{
				this.IsResetAllButtonEnabled = true;
				this.NumberOfActiveFilterCriteria = this._numberOfCurrentCriteria;
				this.ResetAllButtonText = string.Format(this._translationService.Localize("ResetAll"), this.NumberOfActiveFilterCriteria);
				return;
			}
			this.IsResetAllButtonEnabled = false;
			this.ResetAllButtonText = this._translationService.Localize("NoFilterSelected");
		}

		protected override void InitializeCommands()
		{
		}

		protected override void InitializeNavigationBar()
		{
			// The back icon runs the command injected by the caller, not the base class back
			// handler.
			ToolBarViewModel toolBarViewModel = new ToolBarViewModel().AddIcon("\uF060", this._backCommand, "BackButtonTest", CoreServices.Base.Components.ToolBar.FontAwesomeStyle.Solid, TpColors.DarkBlue);
			// Title and right toolbar are read from the strategy once, at build time.
			this.NavigationBar = new NavigationBarViewModel
			{
				Title = this._filterStrategy.PageTitle,
				LeftToolBar = toolBarViewModel,
				RightToolBar = this._filterStrategy.GetActionToolBarViewModel()
			};
			this.NavigationBar.Show();
		}

		protected override void InitializeUpperToolBar()
		{
		}

		protected override void InitializeBottomToolBar()
		{
		}

		private readonly ICommand _backCommand;

		private readonly IFilterStrategy _filterStrategy;

		private readonly ITranslationService _translationService;

		private readonly ICommand _actionCommand;

		private readonly FontAwesomeIcon _actionIcon;

		private readonly int _numberOfCurrentCriteria;
	}
}
