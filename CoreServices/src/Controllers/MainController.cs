/*
 * Runs the app's startup flow and reports whether the user continues logged in or starts as new.
 * StartUIFlow initialises the business logic, then StartUIFlowLogic resumes the session when the
 * local cache is filled and the logout flag is not "true". Otherwise it downloads the server list
 * and throws DownloadApiPointsException when that fails. Resuming opens the start page for a fully
 * downloaded default form, or else the projects page.
 */
using System;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using CoreServices.Interfaces.Exception;
using CoreServices.StorageService.Models;
using CoreServices.PersistentSettings;
using Microsoft.AppCenter;
using VelvoNia.Common;

namespace CoreServices.Controllers
{
    /// <summary>
    /// Controller of main page.
    /// </summary>
    public class MainController : BaseController
    {
        private readonly IAlertService _alertService;

        public MainController(IAlertService alertService)
        {
            BusinessLogic.InitSettingsBackend();
            _alertService = alertService;
        }

        public async Task<UserState> StartUIFlow()
        {
            await BusinessLogic.Initialize();
            return await StartUIFlowLogic();
        }

        public async Task<UserState> StartUIFlowLogic()
        {
            string wasLogOut = await Settings.Get(SettingsDefinitions.wasLogOut, StorageType.Databse);

            if (BusinessLogic.IsLocalCacheFilled && wasLogOut != "true")
            {
                await StartInLoggedMode();
                return UserState.LoggedIn;
            }

            // DownloadApiPoints has already shown its own alert when it returns false, so this
            // exception comes after that alert.
            if (!await DownloadApiPoints())
            {
                throw new DownloadApiPointsException();
            }

            return UserState.New;
        }

        private async Task StartInLoggedMode()
        {
            // Crash and analytics data are tagged with the stored current user name.
            AppCenter.SetUserId(await Settings.Get(SettingsDefinitions.current_username, StorageType.Databse));
            DocumentFormEntity defaultForm = await GetDefaultDocumentForm();
            if (defaultForm?.FullyDownloaded ?? false)
            {
                // The filter criteria recommender is set up only for a fully downloaded form, and
                // before the start page opens.
                await BusinessLogic.GetFilterCriteriaRecommender().InitFromDownloadedDocuments();
                await ShowStartPageAsync(defaultForm.GlobalID, true);
            }
            else
            {
                await ShowProjectsPageAsync(false);
            }

            // The crash notice is shown after navigation, on top of whichever page was opened.
            if (await Microsoft.AppCenter.Crashes.Crashes.HasCrashedInLastSessionAsync())
            {
                await IoC.AlertService.ShowLocalisedInfoAlert("alert", "crashRaportSent", "ok");
            }
        }

        private async Task<DocumentFormEntity> GetDefaultDocumentForm()
        {
            string defaultProject = await Settings.Get(SettingsDefinitions.current_project, StorageType.Databse);
            string defaultForm = await Settings.Get(SettingsDefinitions.current_documentform, StorageType.Databse);
            ProjectEntity defaultProjectSettings = (await BusinessLogic.GetAllProjectsAsync())
                .FirstOrDefault(p => p.GlobalID.Is(defaultProject));
            return defaultProjectSettings == null ? null : (await BusinessLogic.GetDocumentFormDefForProject(defaultProjectSettings))
                .FirstOrDefault((df => df.GlobalID.Is(defaultForm)));
        }

        private async Task<bool> DownloadApiPoints()
        {
            try
            {
                // A fetch counts as success only when DownloadedRightNow is true; otherwise a
                // localised info alert is shown and false is returned.
                if (!(await BusinessLogic.FetchServers(true)).DownloadedRightNow)
                {
                    await ShowInfoAlertLocalised("serverFetchError", "serverFetchErrorUseLocal", "ok");
                    return false;
                }
                return true;
            }
            catch (HttpRequestException e)
            {
                // Network failures are logged and use their own message key, while other
                // exceptions are not logged. Both cases offer the message and stack trace for
                // copying.
                Logger.Error("Eror while sending request", e);
                await _alertService.ShowClipboardSelectorLocalised("serverFetchError", "serverFetchErrorCantProceed", e.Message + e.StackTrace);
                return false;
            }
            catch (Exception e)
            {
                await _alertService.ShowClipboardSelectorLocalised("serverFetchError", "clipboardMessage", e.Message + e.StackTrace);
                return false;
            }
        }
    }
}
