using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Resources;
using CoreServices;
using CoreServices.Controllers;
using CoreServices.StorageService.Models;

namespace Quality.Services
{
    /// <summary>
    /// UI strings from the app's resources; names of server data through CoreServices'
    /// translation rules in the current language.
    /// </summary>
    public class TranslationService : ITranslationService
    {
        private static readonly ResourceManager Resources = new ResourceManager("Quality.Resources.AppResources", typeof(TranslationService).Assembly);
        private CultureInfo _culture = CultureInfo.CurrentUICulture;

        public void SetLocalized(CultureInfo cultureInfo)
        {
            _culture = cultureInfo;
            BaseController.CurrentLanguage = cultureInfo.Name;
        }

        /// <summary>
        /// A key without a text is returned as it stands.
        /// </summary>
        public string Localize(string key)
        {
            return Resources.GetString(key, _culture) ?? key;
        }

        public void FillNonPersistentProperties(Entity entity)
        {
            BaseController.FillNonPersistentProperties(entity);
        }

        public IEnumerable<string> NameInCurentLanguage(IEnumerable<CodesClass> codesList)
        {
            return CoreServices.TranslationService.TranslationService.NameInCurentLanguage(codesList.ToList(), BaseController.CurrentLanguage);
        }

        public IEnumerable<string> NameInCurentLanguage(IEnumerable<ProjectMember> membersList)
        {
            return CoreServices.TranslationService.TranslationService.NameInCurentLanguage(membersList.ToList());
        }

        public IEnumerable<string> NameInCurentLanguage(IEnumerable<DistributionGroup> groupList)
        {
            return CoreServices.TranslationService.TranslationService.NameInCurentLanguage(groupList.ToList(), BaseController.CurrentLanguage);
        }
    }
}
