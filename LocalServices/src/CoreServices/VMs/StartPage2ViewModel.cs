/*
 * A start-page view model that puts icon buttons into a navigation bar and items into a bottom
 * toolbar, each bound to a SequentialCommand. Two commands navigate to the home pages for the
 * parent document form, and one opens the master-detail page. Three more run timed demos of the
 * activity indicator, the progress bar and the alert dialogs. The toolbar builders read the
 * command properties when they create their items, so they rely on InitializeCommands having run
 * first.
 */
using System;
using System.Diagnostics;
using System.Threading.Tasks;
using System.Windows.Input;
using CoreServices.Base;
using CoreServices.Base.Components.ToolBar;
using static CoreServices.IoC;

namespace CoreServices.VMs
{

	public class StartPage2ViewModel : BasePageViewModel
	{
		/// <summary>
		/// Parent document form id, passed unchanged to both home-page navigation calls.
		/// </summary>
		private readonly string _parentDocumentFormId;

		/// <summary>
		/// Bound display texts; the constructor sets both to empty, and nothing else in this class
		/// writes them.
		/// </summary>
		public string CreateCount { get => GetValue<string>(); set => SetValue(value); }
		public string CheckCount { get => GetValue<string>(); set => SetValue(value); }

		public ICommand ShowMasterDetailCommand { get; protected set; }

		public ICommand CreateButtonCommand { get; protected set; }

		public ICommand CheckButtonCommand { get; protected set; }

		public ICommand TestActivityIndicatorCommand { get; protected set; }
		public ICommand TestProgressBarCommand { get; protected set; }
		public ICommand TestAlertCommand { get; protected set; }

		public StartPage2ViewModel(string parentDocumentFormId, IServicePack servicePack) : base(servicePack)
		{
			// Set before Initialize so the id is in place for anything the initialization steps
			// build.
			_parentDocumentFormId = parentDocumentFormId;
			CreateCount = "";
			CheckCount = "";

			Initialize();
		}

		protected override void InitializeCommands()
		{
			// The lambda adapts the void OpenMasterDetail to the command's delegate, while the
			// other commands take the async methods directly.
			ShowMasterDetailCommand = new SequentialCommand(() => OpenMasterDetail());

			CreateButtonCommand = new SequentialCommand(NavigateToCreatePage);

			CheckButtonCommand = new SequentialCommand(NavigateToCheckPage);

			TestActivityIndicatorCommand = new SequentialCommand(TestActivityIndicator);

			TestProgressBarCommand = new SequentialCommand(TestProgressBar);

			TestAlertCommand = new SequentialCommand(TestAlert);
		}

		protected override void InitializeNavigationBar()
		{
			// Left bar holds the master-detail button and the alert test, and the right bar holds
			// the progress-bar and activity-indicator tests.
			ToolBarViewModel leftToolBar = new ToolBarViewModel()
				 .AddIcon("\uf26e", ShowMasterDetailCommand, "", FontAwesomeStyle.Solid, TpColors.PrimaryOnLightColor)
				 .AddIcon("\uf060", TestAlertCommand, "", FontAwesomeStyle.Solid, TpColors.PrimaryOnLightColor);

			ToolBarViewModel rightToolBar = new ToolBarViewModel()
				 .AddIcon("\uf0c9", TestProgressBarCommand, "", FontAwesomeStyle.Solid, TpColors.PrimaryOnLightColor)
				 .AddIcon("\uf187", TestActivityIndicatorCommand, "", FontAwesomeStyle.Solid, TpColors.PrimaryOnLightColor);

			NavigationBar = new NavigationBarViewModel()
			{
				Title = "Toaksdokaosdljlahdfklahkjshfdjsfkjnasdfkljnasdkjfnasdkljn",
				LeftToolBar = leftToolBar,
				RightToolBar = rightToolBar
			};

			NavigationBar.Show();
		}

		protected override void InitializeUpperToolBar()
		{
		}
		protected override void InitializeBottomToolBar()
		{
			BottomToolBar = new ToolBarViewModel()
				 .AddItem("Item1", "\uf0c9", CheckButtonCommand)
				 .AddItem("Item2", "\uf0c9", CreateButtonCommand)
				 .AddItem("Item2", "\uf0c9", CreateButtonCommand)
				 .AddItem("Item3", "\uf0c9", TestActivityIndicatorCommand);
		}


		public void OpenMasterDetail()
		{
			NavigationService.OpenMasterDetailPage();
		}


		public async Task NavigateToCreatePage()
		{
			await NavigationService.GoToHomePageAsync(_parentDocumentFormId);
		}

		public async Task NavigateToCheckPage()
		{
			await NavigationService.GoToHomePageCheckAsync(_parentDocumentFormId);
		}

		public async Task TestActivityIndicator()
		{
			// Shows the indicator for a fixed three seconds, then hides the bottom toolbar if
			// visible; TestAlert shows it again.
			ActivityIndicator.Show("Please Wait!");
			await Task.Delay(TimeSpan.FromSeconds(3));
			ActivityIndicator.Hide();
			if (BottomToolBar.IsVisible)
			{
				BottomToolBar.Hide();
			}
		}
		public async Task TestProgressBar()
		{
			// Sixty steps at one second each make a full run last about a minute unless cancelled.
			const int steps = 60;
			ProgressBar.Show("Downloading", steps);
			for (int i = 0; i < steps; i++)
			{
				if (ProgressBar.IsCancellationRequested)
				{
					// On cancellation the bar stays up three more seconds before the loop exits
					// and Hide runs.
					await Task.Delay(TimeSpan.FromSeconds(3));
					break;
				}
				ProgressBar.ProgressOneStep();
				await Task.Delay(TimeSpan.FromSeconds(1));
			}
			ProgressBar.Hide();
		}

		public async Task TestAlert()
		{
			// The yes/no answer is only written to the debug output; nothing branches on it.
			var result = await AlertService.ShowLocalisedYesNoSelector("cancel", "cancel", "ok", "no");
			BottomToolBar.Show();
			Debug.WriteLine("result " + result);
			await AlertService.ShowLocalisedInfoAlert("cancel", "cancel", "ok");
		}
	}
}
