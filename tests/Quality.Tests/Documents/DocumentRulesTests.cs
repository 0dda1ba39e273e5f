using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using CoreServices;
using CoreServices.Controllers;
using CoreServices.Interfaces;
using CoreServices.PersistentSettings;
using CoreServices.StorageService.Models;
using CoreServices.VMs;
using LocalServices;
using LocalServices.VMs.Pages;
using Newtonsoft.Json;
using Quality.Services;
using Quality.Tests.LocalServices;
using Xunit;
using static Quality.Tests.CoreServices.Seed;

namespace Quality.Tests.Documents
{
    /// <summary>The local session with the BRN project's quality form downloaded and current.</summary>
    public class DocumentsSession : LocalSession
    {
        public string FormId { get; private set; }

        public override async Task InitializeAsync()
        {
            await base.InitializeAsync();
            IoC.RegisterConstant<IFieldRightsService>(new FieldRightsService());
            BaseController.ShowInfoAlertLocalised = Recorder.ShowLocalisedInfoAlert;
            var project = await ProjectAsync("BRN");
            ConfigurableSettings.SupportedBackend = SupportedBackends.Quality;
            await Logic.FetchProjectsDocumentForms(project);
            FormId = (await FormAsync(project, "QTY_quality")).GlobalID;
            await Logic.FullyDownloadDocumentForms(project, new List<string> { FormId });
            ConfigurableSettings.SupportedBackend = SupportedBackends.Fieldapp;
            await Settings.SetCurrentDocumentFormAndProject(FormId, Logic, IoC.TranslationService);
        }

        /// <summary>The editor as the navigation opens it; the photo fields hold what their views hold.</summary>
        public async Task<QualityDocumentEditorVM> Open(QualityDocumentEditorVM editor)
        {
            await editor.Initialized;
            await editor.Controller.LoadsFields(FormId);
            await editor.CreateComponentVMs();
            await editor.InitializeUIComponents();
            foreach (var photos in editor.FieldAndComponent.Select(f => f.Item2).OfType<InlinePhotoComponentVM>().Where(p => p.GetValueAsString() == null))
            {
                await photos.SetValue(JsonConvert.SerializeObject(new AttachmentPathsVM()));
            }
            return editor;
        }

        public Task<QualityDocumentEditorVM> New() => Open(new QualityDocumentEditorVM(FormId, null, _ => { }, DocumentEditorMode.CreateNew, null, null));

        public static T Field<T>(DocumentEditorVM editor, string identification) where T : IComponentVM =>
            (T)editor.FieldAndComponent.Single(f => f.Item1.Identification == identification).Item2;

        public static async Task Choose(DocumentEditorVM editor, string identification, params string[] ids)
        {
            var list = Field<ListComponentVM>(editor, identification);
            await list.SetValueWithIdList(ids.ToList());
            await list.NotifyFieldChanged(list.GetValueAsString());
        }

        public async Task<DocumentEntity> Save(string title, params (string field, string value)[] values)
        {
            var editor = await New();
            await Field<IComponentVM>(editor, "QTY_title").SetValue(title);
            foreach (var (field, value) in values)
            {
                await Field<IComponentVM>(editor, field).SetValue(value);
            }
            Assert.True(await editor.SaveDocument(true, "subject"));
            return (await Logic.GetTable<DocumentEntity>()).OrderBy(d => d.ID).Last();
        }

        public async Task<string> Value(int id, string identification)
        {
            var document = (await Logic.GetTable<DocumentEntity>()).Single(d => d.ID == id);
            var form = await Logic.GetDocumentFormWithChildren(FormId);
            return document.FieldValues[form.FieldTypeEntityList.Single(f => f.Identification == identification).SequenceNumber];
        }
    }

    [Collection("Environment")]
    public class DocumentRulesTests : IClassFixture<DocumentsSession>
    {
        private readonly DocumentsSession _s;

        public DocumentRulesTests(DocumentsSession session)
        {
            _s = session;
            _s.Recorder.Calls.Clear();
        }

        [Fact]
        public async Task ADependentListOffersWhatItsParentAllowsAndARequiredFieldLeftEmptyStopsTheSave()
        {
            var editor = await _s.New();
            var defect = DocumentsSession.Field<ListComponentVM>(editor, "QTY_defect");
            Assert.Equal("open", DocumentsSession.Field<ListComponentVM>(editor, "QTY_status").GetValue().Single(v => v.Choose).Id);
            Assert.Empty(defect.GetFilteredValues());

            await DocumentsSession.Choose(editor, "QTY_trade", "civil");
            Assert.Equal(new[] { "crack", "spalling" }, defect.GetFilteredValues().Select(v => v.Item2));
            await DocumentsSession.Choose(editor, "QTY_defect", "crack");
            await DocumentsSession.Choose(editor, "QTY_trade", "electrical");
            Assert.DoesNotContain(defect.GetValue(), v => v.Choose);
            Assert.Equal(new[] { "cable" }, defect.GetFilteredValues().Select(v => v.Item2));

            Assert.False(await editor.SaveDocument(true, "subject"));
            Assert.Equal(new[] { "Alert savingNotPossible" }, _s.Recorder.Calls);
            await DocumentsSession.Field<IComponentVM>(editor, "QTY_title").SetValue("Cable loose");
            await DocumentsSession.Choose(editor, "QTY_defect", "cable");
            Assert.True(await editor.SaveDocument(true, "subject"));

            var saved = (await _s.Logic.GetTable<DocumentEntity>()).OrderBy(d => d.ID).Last();
            Assert.True(saved.Valid);
            Assert.Equal("cable", JsonConvert.DeserializeObject<List<PropertyViewModel>>(await _s.Value(saved.ID, "QTY_defect")).Single(v => v.Choose).Id);
        }

        [Fact]
        public async Task OnlyPinnedFieldsOfTheLastSavedDocumentFillTheNextNewOne()
        {
            var editor = await _s.New();
            await DocumentsSession.Field<IComponentVM>(editor, "QTY_title").SetValue("Crack");
            await DocumentsSession.Field<IComponentVM>(editor, "QTY_comment").SetValue("north side");
            DocumentsSession.Field<IComponentVM>(editor, "QTY_title").SelectedToTemplate = true;
            var page = new AddDocumentPageVM(_s.Pack, editor);

            await LocalSession.Run(page.SaveCommand);

            Assert.Equal("PopPage", _s.Recorder.Calls.Last());
            var next = await _s.New();
            Assert.Equal("Crack", DocumentsSession.Field<IComponentVM>(next, "QTY_title").GetValueAsString());
            Assert.True(DocumentsSession.Field<IComponentVM>(next, "QTY_title").SelectedToTemplate);
            Assert.Null(DocumentsSession.Field<IComponentVM>(next, "QTY_comment").GetValueAsString());
        }

        [Fact]
        public async Task AMultiEditSetsTheFilledFieldsOnEveryUnsentDocumentAndKeepsTheirOwnValues()
        {
            var first = await _s.Save("First", ("QTY_cost", "1"));
            var second = await _s.Save("Second");
            var sent = await _s.Save("Sent");
            sent.SentDate = "yesterday";
            await _s.Logic.SaveEntity(sent);
            var editor = await _s.Open(new QualityDocumentEditorVM(_s.FormId, new[] { first.ID, second.ID, sent.ID }, _ => { }));
            await DocumentsSession.Field<IComponentVM>(editor, "QTY_cost").SetValue("12.5");

            Assert.True(await editor.SaveMultipleDocuments());

            Assert.Equal(new[] { "Alert someDocSentAndReadOnly" }, _s.Recorder.Calls);
            Assert.Equal(new[] { "First", "Second", "12.5", "12.5", "" },
                new[] { await _s.Value(first.ID, "QTY_title"), await _s.Value(second.ID, "QTY_title"), await _s.Value(first.ID, "QTY_cost"), await _s.Value(second.ID, "QTY_cost"), await _s.Value(sent.ID, "QTY_cost") });
        }

        [Fact]
        public async Task AnEditedDocumentHasSomethingToSaveBesideAnEmptyCodeListThatNowHoldsOnlyUnchosenEntries()
        {
            var saved = await _s.Save("Crack");
            var editor = await _s.Open(new QualityDocumentEditorVM(_s.FormId, DocumentEditorMode.EditExisting, saved.ID, false, _ => { }));
            await DocumentsSession.Field<IComponentVM>(editor, "QTY_defect").SetValue(Codes(("crack", false)));
            Assert.True(editor.NothingToSave());

            await DocumentsSession.Field<IComponentVM>(editor, "QTY_comment").SetValue("Crack");
            Assert.False(editor.NothingToSave());
        }

        [Fact]
        public async Task AMultiEditWhereADocumentCannotBeSavedIsNotReportedAsSaved()
        {
            var first = await _s.Save("First");
            var second = await _s.Save("Second");
            second.RefreshedProperties = new Dictionary<string, string> { ["http://x/fields/removed"] = "x" };
            second.IsAffectedByRefresh = true;
            await _s.Logic.SaveEntity(second);
            var editor = await _s.Open(new QualityDocumentEditorVM(_s.FormId, new[] { first.ID, second.ID }, _ => { }));
            await DocumentsSession.Field<IComponentVM>(editor, "QTY_cost").SetValue("7");

            Assert.False(await editor.SaveMultipleDocuments());
            Assert.StartsWith("Alert errorSaveFailed", Assert.Single(_s.Recorder.Calls));
        }

        [Fact]
        public async Task AnUploadMarksTheAcceptedDocumentsSentAndKeepsARejectedOneAsADraftWithItsInvalidField()
        {
            foreach (var old in await _s.Logic.GetTable<DocumentEntity>())
            {
                await _s.Logic.DeleteDocumentEntity(old);
            }
            var form = await _s.Logic.GetDocumentFormWithChildren(_s.FormId);
            await _s.Save("Accepted", ("QTY_count", "3"));
            var rejected = await _s.Save("Rejected");
            var values = rejected.FieldValues;
            values[form.FieldTypeEntityList.Single(f => f.Identification == "QTY_defect").SequenceNumber] = Codes(("socket", true));
            rejected.FieldValues = values;
            await _s.Logic.SaveEntity(rejected);
            var page = new HomePageViewModel(_s.FormId, _s.Pack);
            await page.Initialization;

            await LocalSession.Run(page.UploadCommand);

            Assert.Equal(new[] { "Accepted sent", "Rejected invalid" }, page.Items.Select(i => i.DisplayName + " " + i.Acronym));
            var draft = (await _s.Logic.GetTable<DocumentEntity>()).Single(d => d.Name == "Rejected");
            Assert.True(draft.LastDraftInvalid);
            Assert.Equal("QTY_defect", draft.LastDraftFieldInvalid.Single().Item1);
            Assert.Contains(_s.Store.Documents, d => d["values"]["QTY_title"]?.ToString() == "Accepted" && d["values"]["QTY_count"]?.ToString() == "3");
        }
    }
}
