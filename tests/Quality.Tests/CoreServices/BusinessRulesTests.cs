using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using CoreServices;
using CoreServices.BusinnessLogic;
using CoreServices.Controllers;
using CoreServices.Dependencies;
using CoreServices.PersistentSettings;
using CoreServices.StorageService.Models;
using CoreServices.VMs;
using Xunit;
using static Quality.Tests.CoreServices.Seed;

namespace Quality.Tests.CoreServices
{
    [Collection("Environment")]
    public class BusinessRulesTests
    {
        [Fact]
        public async Task RecommenderSuggestsOnlyValuesOfDocumentsMatchingTheSelection()
        {
            var (businessLogic, form) = await Form("QTY", Field(0, "trade", "code_list"), Field(1, "floor", "code_list"));
            form.CheckProperties = new Dictionary<string, string> { { "comments", "trade" } };
            form.StatusConfiguration = "{\"inspector\":[{\"status_field\":\"state\",\"check_ok\":\"OK\",\"check_not_ok\":\"NOK\",\"new_created\":\"NEW\"}]}";
            form.Project.ProjectMemberList = new List<ProjectMember> { new ProjectMember { Username = "u", RolesId = "inspector" } };
            await businessLogic.SaveEntity(form);
            await Settings.Set(SettingsDefinitions.current_username, "u");
            await Downloaded(businessLogic, form, "d1", Codes(("A", true), ("B", false)), Codes(("F1", true)));
            await Downloaded(businessLogic, form, "d2", Codes(("A", false), ("B", true)), Codes(("F2", true)));
            var recommender = businessLogic.GetFilterCriteriaRecommender();
            await recommender.InitFromDownloadedDocuments();

            var allowed = new[] { ("trade", "A", "A"), ("trade", "C", "C"), ("floor", "F1", "F1"), ("floor", "F2", "F2") };
            Assert.Equal(new[] { "A", "F1", "F2" }, recommender.GetRecommendedCriteria(allowed).Select(v => v.valueId));
            Assert.Equal(new[] { "A", "F1" }, recommender.GetRecommendedCriteriaForCurrentSelection(allowed, new[] { ("trade", "A") }).Select(v => v.valueId));
            Assert.False(recommender.RecommendedCriteriaPresent(new[] { ("floor", "F3", "F3") }, new (string, string)[0]));
        }

        [Fact]
        public async Task ValidatorReportsEmptyRequiredFieldsBeforeInvalidNumbers()
        {
            var (businessLogic, form) = await Form("QTY", Field(0, "title", "text", required: true), Field(1, "count", "integer", "integer"),
                Field(2, "trade", "code_list", required: true), Field(3, "size", "float", "float"));
            var validator = new ValidatorDocument(businessLogic);
            DocumentEntity Document(params string[] values) => new DocumentEntity { FieldValues = values.ToList() };

            Assert.Equal(ValidationResult.Ok, await validator.ValidationListOfField(form, Document("t", "12", Codes(("A", true)), "-1,5")));
            Assert.Equal(ValidationResult.Ok, await validator.ValidationListOfField(form, Document("t", "", Codes(("A", true)), ".5")));
            Assert.Equal(ValidationResult.FieldValueInvalid, await validator.ValidationListOfField(form, Document("t", "1.5", Codes(("A", true)), "")));
            Assert.Equal(ValidationResult.FieldValueInvalid, await validator.ValidationListOfField(form, Document("t", "", Codes(("A", true)), "5.")));
            Assert.Equal(ValidationResult.RequiredFieldsEmpty, await validator.ValidationListOfField(form, Document("t", "x", Codes(("A", false)), "")));
            Assert.Equal(ValidationResult.Ok, await validator.ValidationListOfField(form, Document("", "", Codes(("A", true)), ""), new List<string> { "trade" }));
        }

        [Fact]
        public async Task TemplateKeepsOneTemplatePerFormWithItsSelectedValues()
        {
            var (businessLogic, form) = await Form("QTY", Field(0, "title", "text"), Field(1, "floor", "text"));
            var handler = new TemplateHandler(businessLogic, form);
            Assert.Null(await handler.GetDocumentTemplateValues());
            Assert.Equal(new[] { false, false }, await handler.LoadDocumentTemplateFieldSelectionStatus());

            Assert.True(await handler.SaveDocumentTemplateValues(new List<string> { null, "2nd" }));
            Assert.True(await handler.SaveDocumentTemplateFieldSelectionStatus(new List<bool> { false, true }));

            Assert.Equal(new[] { null, "2nd" }, await handler.GetDocumentTemplateValues());
            Assert.Equal(new[] { false, true }, await handler.LoadDocumentTemplateFieldSelectionStatus());
            Assert.Single(await businessLogic.GetDocumentTemplatesForDocumentForm(form));
            await handler.DeleteDocumentTemplate();
            Assert.Null(await handler.GetDocumentTemplateValues());
        }

        [Fact]
        public async Task DependenciesLimitTheChildToTheParentsChoiceAndCheckConsistency()
        {
            var building = Field(0, "building", "code_list");
            var floor = Field(1, "floor", "code_list");
            var (businessLogic, form) = await Form("QTY", building, floor);
            form.FieldDependencyEntityList.Add(new FieldDependencyEntity { RootField = "building", TargetField = "floor", RootValue = "B1", TargetValues2 = new List<string> { "F1", "F2" } });
            await businessLogic.SaveEntity(form);
            var manager = new DependenciesManager(form, businessLogic);
            await manager.Initialise();
            var parent = new ListComponentVM(building, false, Tuple.Create<IEnumerable<string>, IEnumerable<string>>(new[] { "B1", "B2" }, new[] { "B1", "B2" }), false, manager);
            var child = new ListComponentVM(floor, false, Tuple.Create<IEnumerable<string>, IEnumerable<string>>(new[] { "F1", "F2", "F3" }, new[] { "F1", "F2", "F3" }), false, manager);
            manager.SetFieldAndComponentAfterCreateView(new List<Tuple<FieldTypeEntity, IComponentVM>> { Tuple.Create<FieldTypeEntity, IComponentVM>(building, parent), Tuple.Create<FieldTypeEntity, IComponentVM>(floor, child) });

            Assert.Equal(new[] { "building" }, manager.FindParentFields("floor"));
            Assert.Empty(manager.AllowedValues("floor", child.TranslatedNamesAndId));
            await parent.SetValueWithIdList(new List<string> { "B1" });
            Assert.Equal(new[] { "F1", "F2" }, manager.AllowedValues("floor", child.TranslatedNamesAndId).Select(v => v.id));
            Assert.Equal(new[] { "B1", "B2" }, manager.AllowedValues("building", parent.TranslatedNamesAndId).Select(v => v.id));
            Assert.False(manager.CheckDependenciesConsistency());
            await child.SetValueWithIdList(new List<string> { "F2" });
            Assert.True(manager.CheckDependenciesConsistency());
        }

        [Fact]
        public void ASavedClipboardHistoryIsReadBackStepByStepUnderItsSavedKeys()
        {
            var saved = "Movements history Method:" + ClipboardExtension.MethodToString(new Dictionary<int, string> { [1] = "Name: Start", [5] = "Name: Save", [6] = "Name: Upload" })
                + "\nMovements history Target:" + ClipboardExtension.TargetToString(new Dictionary<int, string> { [1] = "App", [5] = "Editor", [6] = "List" });

            var read = ClipboardExtension.ReadText(saved);

            Assert.Equal(new[] { "1 Name: Start App", "2 Name: Save Editor", "3 Name: Upload List" }, read.Select(r => $"{r.Key} {r.Value.MethodInfoClipboard} {r.Value.TargetInfoClipboard}"));
        }
    }
}
