using System;
using System.Linq;
using System.Threading.Tasks;
using CoreServices.PersistentSettings;
using CoreServices.StorageService.Data;
using CoreServices.StorageService.Models;
using Xunit;

namespace Quality.Tests.CoreServices
{
    [Collection("CoreServices")]
    public class StorageTests
    {
        [Fact]
        public async Task FreshDatabaseMigratesAndRoundTripsAProjectWithFormsFieldsAndDocuments()
        {
            TestDevice.Register();
            using (var db = new QualityDbContext())
            {
                var project = new ProjectEntity { GlobalID = "http://x/projects/P1", Name = "P1", Acronym = "P1" };
                await db.SaveEntity(project);
                var form = await db.AddDocumentFormToProject(project, new DocumentFormEntity { GlobalID = "http://x/forms/F1", Name = "F1", Identification = "QTY" });
                await db.AddFieldToDocumentForm(form, new FieldTypeEntity { GlobalID = "http://x/fields/1", Identification = "title", Type = "text", SequenceNumber = 0 });
                await db.AddFieldToDocumentForm(form, new FieldTypeEntity { GlobalID = "http://x/fields/2", Identification = "photos", Type = "document_file_list", SequenceNumber = 1 });
                await db.AddDocumentForDocumentForm(form, new DocumentEntity { Name = "created", OutgoingJson = "{\"fields\":[{\"value\":\"a\"},{\"value\":\"[]\"}]}", CreateDate = DateTime.Now });
                await db.AddDownloadedDocumentForDocumentForm(form, new DownloadedDocumentEntity { GlobalID = "http://x/documents/7", Name = "downloaded", FieldValues = new[] { "b", "[]" }.ToList(), Status = DocumentStatus.CheckOk });
            }

            using (var db = new QualityDbContext())
            {
                var project = await db.GetProject("http://x/projects/P1");
                var form = await db.GetDocumentForm("http://x/forms/F1");
                Assert.Equal("F1", project.DocumentFormEntityList.Single().Name);
                Assert.Equal(new[] { "title", "photos" }, (await db.GetFieldsForDocumentForm(form)).Select(f => f.Identification));
                Assert.Equal("a", (await db.GetDocuments(form)).Single().FieldValues[0]);
                var downloaded = (await db.GetDownloadedDocuments(form)).Single();
                Assert.Equal(("b", DocumentStatus.CheckOk), (downloaded.FieldValues[0], downloaded.Status));
            }
        }

        [Fact]
        public async Task SettingsSurviveANewContextOnTheSameFile()
        {
            TestDevice.Register();
            using (var db = new QualityDbContext())
            {
                Settings.Init(db);
                await Settings.Set(SettingsDefinitions.current_project, "http://x/projects/P1");
            }

            using (var db = new QualityDbContext())
            {
                Assert.Equal("http://x/projects/P1", await db.ReadSetting(SettingsDefinitions.current_project.ToString()));
            }
        }
    }
}
