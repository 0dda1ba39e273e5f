/*
 * Decides at login whether the app can resume the previous session or must rebuild its local
 * cache. LoginLogic first reads the saved logout flag, the previous user name and server, and the
 * default document form from database settings. If the previous user and server match the current
 * ones, the form is fully downloaded and the local cache is filled, it goes straight to a page.
 * Otherwise it shows a progress bar, clears the per-user settings when the user had logged out,
 * and runs the first-run cache setup. A side bar refresh message is sent at the end, except when
 * an unexpected error restarts the UI.
 */
using System;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using CoreServices.StorageService.Models;
using CoreServices.PersistentSettings;

namespace CoreServices.Controllers
{
    public class LoginPageController : BaseController
    {
        private readonly IAlertService _alertService;

        public LoginPageController(IAlertService alertService)
        {
            _alertService = alertService;
        }

        public async Task LoginLogic()
        {
            var wasLogOut = await Settings.Get(SettingsDefinitions.wasLogOut, StorageType.Databse);
            var savedUserName = await Settings.Get(SettingsDefinitions.previous_username, StorageType.Databse);
            var savedServer = await Settings.Get(SettingsDefinitions.previous_server, StorageType.Databse);
            var defaultForm = await GetDefaultDocumentForm();
            
            // Resuming needs both the stored identity match and a filled local cache. Deleting the
            // logout flag here stops a later start from treating the session as logged out.
            if (await PreviousUserTheSame(savedUserName, savedServer, defaultForm) && BusinessLogic.IsLocalCacheFilled)
            {
                await Settings.DeleteSetting(SettingsDefinitions.wasLogOut);
                await StartInLoggedMode(defaultForm);
            }
            else
            {
                var progressBarMessage = GetTranslation("wait");
                await ShowProgressBarPageAsync(progressBarMessage, true);
                
                try
                {
                    // The setting is compared with the text "true", so any other stored value or a
                    // missing setting skips the clearing.
                    if(wasLogOut == "true") {
                        var documentForms = await BusinessLogic.GetTable<DocumentFormEntity>();
                        // Select is lazy, so the IDs are read from the already loaded form list
                        // only when ClearSettings enumerates them, after the fixed settings are
                        // deleted.
                        var documentFormGlobalIDs = documentForms.Select((i) => {
                            return i.GlobalID;
                        });
                        
                        await ClearSettings(documentFormGlobalIDs);
                    }
                    await BusinessLogic.FirstRunInitLocalCache();
                }
                catch (HttpRequestException)
                {
                    await ShowInfoAlertLocalised("alert", "refreshRequired", "ok");
                }
                catch (Exception e)
                {
                    // Any failure other than a network one goes to HandleAfterLoginException and
                    // returns early, so neither the projects page nor the side bar refresh
                    // follows.
                    await HandleAfterLoginException(e);
                    return;
                }
                // These run after the network catch block as well, so the projects page is shown
                // even after a network failure alert.
                await HideProgressBarPageAsync();
                await ShowProjectsPageAsync(false);
            }
            IoC.MessageService.Send("RefreshSideBar");
        }

        /// <summary>
        /// Hides the progress bar before the error alert, offers the message and stack trace as
        /// copyable text, then logs out and restarts the UI, in that order.
        /// </summary>
        private async Task HandleAfterLoginException(Exception ex)
        {
            await HideProgressBarPageAsync();
            await _alertService.ShowClipboardSelectorLocalised("error", "errorDownloadFailed", ex.Message + ex.StackTrace);
            await BusinessLogic.Logout();
            RestartUI();
        }

        private async Task ClearSettings(System.Collections.Generic.IEnumerable<string> documentFormGlobalIDs)
        {
            await Settings.DeleteSetting(SettingsDefinitions.current_project);
            await Settings.DeleteSetting(SettingsDefinitions.current_documentform);
            await Settings.DeleteSetting(SettingsDefinitions.previous_username);
            await Settings.DeleteSetting(SettingsDefinitions.previous_server);
            await Settings.DeleteSetting(SettingsDefinitions.wasLogOut);
            foreach (var globalID in documentFormGlobalIDs)
            {
                // Filter settings are kept per form under keys made of the form GlobalID followed
                // by the definition name, so they are removed only for forms in the local table.
                await Settings.DeleteSetting($"{globalID}{SettingsDefinitions.downloadFilter_criteria}");
                await Settings.DeleteSetting($"{globalID}{SettingsDefinitions.filter_criteria}");
            }
        }
        
        private async Task StartInLoggedMode(DocumentFormEntity defaultForm)
        {
            if (defaultForm?.FullyDownloaded ?? false)
            {
                await ShowStartPageAsync(defaultForm.GlobalID, true);
            }
            else
            {
                await ShowProjectsPageAsync(false);
            }
        }
        
        /// <summary>
        /// The short-circuit order matters: the current user name and server are read only when the
        /// form is fully downloaded and both saved values are non-null, and any null gives false.
        /// </summary>
        private async Task<bool> PreviousUserTheSame(string username, string serverId, DocumentFormEntity form)
        {
            return (form?.FullyDownloaded ?? false) && 
                   (username != null && serverId != null) && 
                   (username == await Settings.Get(SettingsDefinitions.current_username, StorageType.Databse)) && 
                   (serverId == await Settings.Get(SettingsDefinitions.current_server, StorageType.Databse));
        }

        /// <summary>
        /// Returns null when no project matches the stored current project, or when none of that
        /// project's forms matches the stored current form.
        /// </summary>
        private async Task<DocumentFormEntity> GetDefaultDocumentForm()
        {
            string defaultProject = await Settings.Get(SettingsDefinitions.current_project, StorageType.Databse);
            string defaultForm = await Settings.Get(SettingsDefinitions.current_documentform, StorageType.Databse);
            ProjectEntity defaultProjectSettings = (await BusinessLogic.GetAllProjectsAsync())
                .FirstOrDefault(p => p.GlobalID.Is(defaultProject));
            return defaultProjectSettings == null ? null : (await BusinessLogic.GetDocumentFormDefForProject(defaultProjectSettings))
                .FirstOrDefault((df => df.GlobalID.Is(defaultForm)));
        }
    }
}
