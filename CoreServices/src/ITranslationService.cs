/*
 * Localisation service: sets the current culture, looks up strings by key, fills an entity's
 * non-persistent properties, and turns lists of codes, members and groups into names in the
 * current language.
 */
using System.Globalization;
using System.Collections.Generic;
using CoreServices.StorageService.Models;

namespace CoreServices
{
    public interface ITranslationService
    {
        /// <summary>
        /// Sets current cultureinfo to given parameter
        /// </summary>
        /// <param name="cultureInfo"></param>
        void SetLocalized(CultureInfo cultureInfo);
        /// <summary>
        /// Returns the text for a key, in the culture set through SetLocalized.
        /// </summary>
        string Localize(string key);

        void FillNonPersistentProperties(Entity entity);

        IEnumerable<string> NameInCurentLanguage(IEnumerable<CodesClass> codesList);

        IEnumerable<string> NameInCurentLanguage(IEnumerable<ProjectMember> membersList);

        IEnumerable<string> NameInCurentLanguage(IEnumerable<DistributionGroup> groupList);
    }
}
