using CoreServices.StorageService.Models;
using Newtonsoft.Json.Linq;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace CoreServices.QueryManager
{
    /// <summary>
    /// Contract for turning JSON form templates into field entities and checking template settings
    /// before they are used.
    /// </summary>
    public interface IJsonTemplateComposer
    {
        /// <summary>
        /// Validate and decode all informations concerning a FieldTypeEntity (FormField) 
        /// </summary>
        FieldTypeEntity ComposeField(JToken fieldJToken, int indexInDocumentForm, List<string> sendingRights, DocumentFormEntity documentForm);

        /// <summary>
        /// Check that the status configuration has  the right format
        /// </summary>
        /// <param name="statusConfiguration"></param>
        void ValidateStatusConfiguration(string statusConfiguration, List<string> startscreenButtonVisibility, Dictionary<string, string> checkProperties);

        /// <summary>
        /// Check the integrity of the field types
        /// </summary>
        void ValidateFieldTypeIntegrity(List<FieldTypeEntity> fieldTypes);

        /// <summary>
        /// Decode the sections informations
        /// </summary>
        Dictionary<string, string> ReadSections(JToken auxiliaryTemplate);
        /// <summary>
        /// Decode the StatusCheckProperties informations
        /// </summary>
        Dictionary<string, string> ReadPinProperties(JToken auxiliaryTemplate);

        /// <summary>
        /// Read button configuration for screens from Aux Template
        /// </summary>
        Dictionary<string, List<string>> ReadScreenConfiguration(JToken auxiliaryTemplate, TemplateComposerFactory.ScreenConfiguration sc, List<string> startScreenButtons);

        /// <summary>
        /// Function to the parse Startscreen config string into an enumerable to use for further actions
        /// </summary>
        /// <param name="configuration">ConfigurationString</param>
        /// <returns>List of the defined States</returns>
        List<string> ReadStartscreenButtonVisibility(List<string> configuration);

        /// <summary>
        /// Checks member roles of the given document forms against the named user; asynchronous, so
        /// callers must await it before relying on the roles.
        /// </summary>
        Task CrossValidateDocumentFormMemberRoles(IEnumerable<DocumentFormEntity> docformEntitiesToCheck, string user);
    }
}
