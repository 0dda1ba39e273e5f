using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using CoreServices.BusinnessLogic;
using CoreServices.Interfaces;
using CoreServices.PersistentSettings;
using CoreServices.StorageService.Models;
using Newtonsoft.Json;

namespace Quality.Tests.CoreServices
{
    /// <summary>
    /// Test helper: a BusinessLogic on a fresh database holding one project with one current form.
    /// </summary>
    public static class Seed
    {
        public static FieldTypeEntity Field(int sequence, string identification, string type, string valueType = "string", bool required = false) =>
            new FieldTypeEntity { GlobalID = "http://x/fields/" + identification, Identification = identification, Name = identification, DependencyKey = identification, Type = type, ValueType = valueType, SequenceNumber = sequence, IsRequired = required, IsVisible = true };

        public static string Codes(params (string id, bool chosen)[] codes) =>
            JsonConvert.SerializeObject(codes.Select(c => new PropertyViewModel { Id = c.id, Name = c.id, Choose = c.chosen }));

        public static async Task<(BusinessLogic, DocumentFormEntity)> Form(string identification, params FieldTypeEntity[] fields)
        {
            TestDevice.Register();
            var businessLogic = new BusinessLogic(null, null, null, true);
            businessLogic.InitSettingsBackend();
            var form = new DocumentFormEntity { GlobalID = "http://x/forms/" + identification, Name = identification, Identification = identification, FieldTypeEntityList = fields.ToList(),
                Project = new ProjectEntity { GlobalID = "http://x/projects/P", Name = "P", Acronym = "P" } };
            await businessLogic.SaveEntity(form);
            await Settings.Set(SettingsDefinitions.current_project, form.Project.GlobalID);
            await Settings.Set(SettingsDefinitions.current_documentform, form.GlobalID);
            return (businessLogic, form);
        }

        public static async Task<DownloadedDocumentEntity> Downloaded(BusinessLogic businessLogic, DocumentFormEntity form, string globalId, params string[] values)
        {
            var document = new DownloadedDocumentEntity { GlobalID = globalId, Name = globalId, FieldValues = values.ToList() };
            await businessLogic.SaveEntity(document);
            form.DownloadedDocumentEntityList.Add(document);
            await businessLogic.SaveEntity(form);
            return document;
        }
    }
}
