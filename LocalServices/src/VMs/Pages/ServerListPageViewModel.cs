/*
 * Lists the servers stored as JSON in the database settings; a tap saves one as the current
 * server, along with its type, and then notifies the business logic. The constructor builds
 * commands and the navigation bar, starts FillList as Initialization and blocks the back button.
 * Each cell keeps the whole server serialized as its Id and the server's instance as Payload, so
 * the tap handler can store and classify the server without another lookup. Refresh fetches the
 * server list again and refills the cells, or shows the error text on failure.
 */
using System;
using System.Windows.Input;
using System.Threading.Tasks;
using CoreServices;
using CoreServices.Base;
using CoreServices.Interfaces;
using CoreServices.PersistentSettings;
using CoreServices.QueryManager.Models;
using Newtonsoft.Json;

namespace LocalServices.VMs.Pages
{
    public class ServerListPageViewModel : BasePickListViewModel<ChoosableViewModel>, IAsyncInitialization
    {
        /// <summary>
        /// Servers whose instance matches this value are stored with the Test server type; every
        /// other instance is stored as Production.
        /// </summary>
        private const string _testInstanceNumber = "956";

        public ICommand RefreshButtonCommand { get; protected set; }

        public ICommand BackButtonCommand { get; protected set; }

        public Task Initialization { get; }

        public bool InitializationError => false;

        public ServerListPageViewModel(IServicePack servicePack) : base(CollectionMode.Normal, servicePack)
        {
            Initialize();

            // Started after Initialize because every cell FillList creates is bound to
            // TappedCommand.
            Initialization = FillList();

            BlockBackButtonOnThisPage();
        }

        protected override void InitializeCommands()
        {
            TappedCommand = new SequentialCommand(ItemClicked, CommandMode.RunOneAtTheTime);
            RefreshButtonCommand = new SequentialCommand(Refresh, CommandMode.RunOneAtTheTime, double.NaN,
                                                         "Refresh server list");
            BackButtonCommand = new SequentialCommand(() => NavigationService.PopPageAsync(true),
                                CommandMode.RunOneAtTheTime, 300, "Back button");
        }

        protected override void InitializeNavigationBar()
        {
            var leftToolBar = new ToolBarViewModel().AddIcon("\uF060", BackButtonCommand, "BackButtonTest");
            var rightToolBar = new ToolBarViewModel().AddIcon("\uF2F1", RefreshButtonCommand, "RefreshServerListPage");

            NavigationBar = new NavigationBarViewModel
            {
                Title = TranslationService.Localize("serversList"),
                LeftToolBar = leftToolBar,
                RightToolBar = rightToolBar
            };

            NavigationBar.Show();
        }

        protected override void InitializeUpperToolBar()
        {
            // not needed
        }

        protected override void InitializeBottomToolBar()
        {
            // not needed
        }

        private async Task FillList()
        {
            var currentServersListJson =
                await Settings.Get(SettingsDefinitions.remote_servers_json, StorageType.Databse);

            if (currentServersListJson != null)
            {
                var aviableServers = JsonConvert.DeserializeObject<System.Collections.Generic.List<Server>>(currentServersListJson);

                if (aviableServers.IsNotNullOrEmpty())
                {
                    Items.Clear();
                    foreach (var server in aviableServers)
                    {
                        // The cell Id holds the full server JSON, which ItemClicked later saves as
                        // current_server.
                        Items.Add(new ChoosableViewModel(ViewCellType.Normal, JsonConvert.SerializeObject(server),
                                                         server.niceName, TappedCommand)
                                  {
                                      Payload = server.instance
                                  });
                    }
                }
            }
        }

        private async Task ItemClicked(object clickedItem)
        {
            var clickedServer = clickedItem as ChoosableViewModel;
            if (clickedServer != null)
            {
                // The server is saved before its type, and ServerInstanceChanged runs only after
                // both settings are written.
                await Settings.Set(SettingsDefinitions.current_server, clickedServer.Id, StorageType.Databse);

                // For QM Engineers
                if (clickedServer.Payload.ToString().Is(_testInstanceNumber))
                {
                    await Settings.Set(SettingsDefinitions.current_serverType, Instance.Test.ToString(), StorageType.Databse);
                }
                else
                {
                    await Settings.Set(SettingsDefinitions.current_serverType, Instance.Production.ToString(), StorageType.Databse);
                }
                await BusinessLogic.ServerInstanceChanged();
            }

            // The page is popped whether or not the tapped item was a server cell.
            await NavigationService.PopPageAsync(true);
        }

        private async Task Refresh()
        {
            try
            {
                ActivityIndicator.ShowLocalised("wait");
                // Passes true to FetchServers, then rebuilds the cells from the updated setting;
                // the success alert appears only after both finish.
                await BusinessLogic.FetchServers(true);
                await FillList();
                ActivityIndicator.Hide();
                await AlertService.ShowLocalisedInfoAlert("alert", "refreshOkBody", "ok");
            }
            catch (Exception e)
            {
                ActivityIndicator.HideIfVisible();
                // On any failure the indicator is hidden if still shown, and the alert carries the
                // exception message followed by its stack trace.
                await AlertService.ShowClipboardSelectorLocalised("alert", "refreshFailedTitle",
                                                                  e.Message + e.StackTrace);
            }
        }
    }
}
