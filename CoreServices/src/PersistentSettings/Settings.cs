/*
 * Holds application settings in process-wide static state. RAM-only values live in a dictionary
 * that needs no setup. Database values go through a backing store supplied by Init and are cached
 * after each write. Init must run before any non-RAM Get or Set, or those throw
 * SettingsNotInitialisedException. The enum-keyed overloads turn the key into text with ToString
 * and hand off to the string overloads. The current project and document form are each stored as a
 * GlobalID and display-name pair, after which the business logic is told to reset its current
 * item.
 */
namespace CoreServices.PersistentSettings
{
    using CoreServices.Interfaces;
    using CoreServices.StorageService.Models;
    using CoreServices.Utils;
    using System;
    using System.Collections.Generic;
    using System.Threading.Tasks;
    using VelvoNia.Common;

    public static class Settings
    {
        private static ISettingsBakingStore _bakingStore;
        /// <summary>
        /// Separate from the cache and the store: never persisted, and neither Init nor
        /// ClearAllSettings empties it.
        /// </summary>
        private static Dictionary<string, string> _ramOnlyStorage = new Dictionary<string, string>();
        /// <summary>
        /// Filled only by non-RAM Set. A Get that misses reads the store without adding the value,
        /// so only keys written in this process are served from memory.
        /// </summary>
        private static Dictionary<string, string> _settingsCache = new Dictionary<string, string>();

        public static event EventHandler OnSettingsChanged;

        public static void Init(ISettingsBakingStore bakingStore)
        {
            _bakingStore = bakingStore;
            // Emptied so that values cached for an earlier store are not returned for the new one.
            _settingsCache.Clear();
        }

        public static async Task SetCurrentProject(ProjectEntity project, IBusinessLogic businessLogic)
        {
            if (project.GlobalID.IsNullOrEmpty() || project.DisplayName.IsNullOrEmpty())
            {
                Logger.Warning("In order to set current project you need to pass project with filled GlobalID and DisplayName");
                throw new NullReferenceException();
            }

            await Set(SettingsDefinitions.current_project, project.GlobalID, StorageType.Databse);
            await Set(SettingsDefinitions.current_project_name, project.DisplayName, StorageType.Databse);
            businessLogic.ResetCurrentProject();
        }

        public static async Task SetCurrentDocumentFormAndProject(string documentFormGlobalId, IBusinessLogic businessLogic, ITranslationService translationService)
        {
            var newDocumentForm = await businessLogic.GetDocumentFormWithChildren(documentFormGlobalId);
            // Runs before DisplayName is read, so the stored name is taken after the translation
            // service has filled the form.
            translationService.FillNonPersistentProperties(newDocumentForm);

            await Set(SettingsDefinitions.current_documentform, newDocumentForm.GlobalID, StorageType.Databse);
            await Set(SettingsDefinitions.current_documentform_name, newDocumentForm.DisplayName, StorageType.Databse);
            businessLogic.ResetCurrentDocumentForm();

            // Read after the form has been stored. The project is switched only when the form has
            // a project whose GlobalID differs from the stored one, and the switch writes both
            // project settings and resets the project.
            var oldProjectGlobalId = await Get(SettingsDefinitions.current_project, StorageType.Databse);
            if (newDocumentForm.Project != null && oldProjectGlobalId.IsNot(newDocumentForm.Project.GlobalID))
            {
                translationService.FillNonPersistentProperties(newDocumentForm.Project);

                await SetCurrentProject(newDocumentForm.Project, businessLogic);
            }
        }

        public static async Task<string> Get(SettingsDefinitions key, StorageType storageType = StorageType.Databse)
        {
            return await Get(key.ToString(), storageType);
        }

        public static async Task Set(SettingsDefinitions key, string value, StorageType storageType = StorageType.Databse)
        {
            await Set(key.ToString(), value, storageType);

            // The sender is the enum key. Only this overload raises the event, so string-key
            // writes and deletes notify no handler.
            OnSettingsChanged?.Invoke(key, new EventArgs());
        }

        public static async Task<string> Get(string key, StorageType storageType = StorageType.Databse)
        {
            if (storageType == StorageType.Ram)
            {
                // Returns null for a key never set in RAM.
                return _ramOnlyStorage.GetValueOrDefault(key);
            }

            if (Initialized())
            {
                if (_settingsCache.ContainsKey(key))
                {
                    return _settingsCache[key];
                }

                // A cache miss reads through to the store without caching the result.
                return await _bakingStore.ReadSetting(key);
            }

            throw new SettingsNotInitialisedException();
        }

        public static async Task Set(string key, string value, StorageType storageType = StorageType.Databse)
        {
            if (storageType == StorageType.Ram)
            {
                if (_ramOnlyStorage.ContainsKey(key))
                {
                    _ramOnlyStorage[key] = value;
                }
                else
                {
                    _ramOnlyStorage.Add(key, value);
                }
            }
            else if (Initialized())
            {
                // The cache is updated only after the store write completes, so a write that
                // throws leaves the cache unchanged.
                await _bakingStore.WriteSetting(key, value);
                _settingsCache[key] = value;
            }
            else
            {
                throw new SettingsNotInitialisedException();
            }
        }

        public static async Task ClearAllSettings()
        {
            // Only the store and the cache are cleared; RAM-only values stay.
            await _bakingStore.ClearAllSettings();
            _settingsCache.Clear();
        }

        public static async Task DeleteSetting(SettingsDefinitions key)
        {
            await _bakingStore.DeleteSetting(key.ToString());
            _settingsCache.Remove(key.ToString());
        }

        public static async Task DeleteSetting(string key)
        {
            await _bakingStore.DeleteSetting(key);
            _settingsCache.Remove(key);
        }

        public static bool Initialized()
        {
            return _bakingStore != null;
        }
    }
}
