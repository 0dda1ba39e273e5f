using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using CoreServices.Controllers;
using CoreServices.Interfaces.Exception;
using CoreServices.QueryManager.Models;
using CoreServices.RestServices;
using CoreServices.StorageService.Models;
using Newtonsoft.Json.Linq;
using VelvoNia.Common;

namespace CoreServices.QueryManager
{
    /// <summary>
    /// Sends documents to the server through drafts: create the draft, upload the files, set the
    /// values, finalize (the links the server advertises name each step's URL).
    /// </summary>
    public class RemoteDocumentHandler
    {
        private const string ClipboardFilesApi = "api/clipboard_files";
        private readonly RestService _restService;
        private readonly IConnectionService _connectionService;

        public RemoteDocumentHandler(RestService restService, IConnectionService connectionService)
        {
            _restService = restService;
            _connectionService = connectionService;
        }

        public async Task AddNewDocumentsInPackages(UploadParams uploadParams)
        {
            var form = uploadParams.DocumentForm;
            var fields = form.FieldTypeEntityList.OrderBy(f => f.SequenceNumber).ToList();
            var formJson = await _restService.CallApiAsync(form.GlobalID);
            var draftsHref = formJson.GetHrefForRel("draft_documents");
            var documents = uploadParams.Documents ?? new List<DocumentEntity>();
            uploadParams.RealUploadedDocs = new List<DocumentEntity>();

            foreach (var package in documents.Select((d, i) => (d, i)).GroupBy(x => x.i / Math.Max(1, uploadParams.DocumentsInOneUpload)))
            {
                foreach (var document in package.Select(x => x.d))
                {
                    if (uploadParams.ProgressBar?.IsCancellationRequested == true || uploadParams.CancellationToken?.IsCancellationRequested == true)
                    {
                        uploadParams.CanceledActionHandler?.Invoke(true);
                        return;
                    }
                    try
                    {
                        var body = new JObject { ["draft_document"] = new JObject { ["form_definition"] = new JObject { ["href"] = form.GlobalID } } };
                        await Upload(document, form, fields, () => _restService.CallApiAsync(draftsHref, body, HttpMethod.Post));
                    }
                    catch (DraftValidationException e)
                    {
                        uploadParams.DraftValidationDict?.Invoke(e.Errors);
                        throw;
                    }
                    uploadParams.RealUploadedDocs.Add(document);
                    uploadParams.ProgressBar?.ProgressOneStep();
                    uploadParams.ProgressUpdateHandler?.Invoke((double)uploadParams.RealUploadedDocs.Count / documents.Count, uploadParams.ProgressDescription);
                }
            }
        }

        public async Task<Tuple<List<int>, UploadDetailsStructure>> SendNewDocumentVersion(DocumentFormEntity documentForm, IEnumerable<DownloadedDocumentEntity> documents, ProgressbarRange progress)
        {
            var fields = documentForm.FieldTypeEntityList.OrderBy(f => f.SequenceNumber).ToList();
            var uploaded = new List<int>();
            var details = new UploadDetailsStructure();
            var list = documents.ToList();
            for (var i = 0; i < list.Count; i++)
            {
                var document = list[i];
                try
                {
                    var documentJson = await _restService.CallApiAsync(document.GlobalID);
                    var newVersionHref = documentJson.GetHrefForRel("new_version");
                    await Upload(document, documentForm, fields, () => _restService.CallApiAsync(newVersionHref, (JToken)null, HttpMethod.Post));
                    uploaded.Add(document.ID);
                }
                catch (Exception e) when (!(e is OperationCanceledException))
                {
                    Logger.Error("Uploading a new document version failed", e);
                    details.NotUploadedDocuments.Add(new DetailsStructure
                    {
                        NotUploadedDocument = document,
                        Message = e is DraftValidationException draft ? draft.ErrorsToString() : e.Message,
                        NumberingProperty = new DocumentJson(fields, documentForm).Number(document) ?? string.Empty
                    });
                }
                progress?.Update((i + 1) * 100.0 / list.Count);
            }
            return Tuple.Create(uploaded, details);
        }

        private async Task Upload(DocumentEntity document, DocumentFormEntity form, List<FieldTypeEntity> fields, Func<Task<JToken>> createDraft)
        {
            if (_connectionService != null && !_connectionService.IsInternetAvailable)
            {
                throw new NoInternetException();
            }

            var draft = await Stage(DraftStage.DraftCreate, createDraft);
            var draftHref = draft.GetHrefForRel("self");
            var values = document.FieldValues;
            var remoteFiles = (document as DownloadedDocumentEntity)?.ReallyAllAttachmentStructs()
                .Where(a => a.AdditionalData?.StartsWith("http") == true && fields.All(f => f.GlobalID != a.AdditionalData))
                .GroupBy(a => a.Path).ToDictionary(g => g.Key, g => g.First().AdditionalData) ?? new Dictionary<string, string>();
            var checkField = form.CheckProperties?.GetValueOrDefault("attachments");
            var filePaths = fields.Where(f => f.Type == "document_file_list").ToDictionary(f => f.SequenceNumber, f =>
            {
                var paths = DocumentJson.FilePaths(values.ElementAtOrDefault(f.SequenceNumber));
                if (f.Identification == checkField && document is DownloadedDocumentEntity downloaded)
                {
                    paths.AddRange(downloaded.AllCheckAttachmentStructs().Concat(downloaded.AllCurrentCheckAttachmentStructs())
                        .Select(a => a.Path).Where(p => !paths.Contains(p)));
                }
                return paths;
            });

            var uploadedFiles = await Stage(DraftStage.DocumentSetup, async () =>
            {
                var result = new Dictionary<string, string>();
                foreach (var path in filePaths.Values.SelectMany(p => p).Distinct().Where(p => !remoteFiles.ContainsKey(p)))
                {
                    using (var stream = File.OpenRead(path))
                    {
                        var reply = JToken.Parse(await _restService.CallApiAsync(ClipboardFilesApi, stream, "Filedata", path, HttpMethod.Post, null));
                        result[path] = reply["clipboard_file"]["name"].ToString();
                    }
                }
                return result;
            });

            var sentFields = new JArray(fields.Where(f => f.VisibleOnlyPreview != true).Select(f => new JObject
            {
                ["definition"] = new JObject { ["href"] = f.GlobalID },
                ["value"] = f.Type == "document_file_list"
                    ? DocumentJson.ToServerValue(f, Newtonsoft.Json.JsonConvert.SerializeObject(filePaths[f.SequenceNumber]), uploadedFiles, remoteFiles)
                    : DocumentJson.ToServerValue(f, values.ElementAtOrDefault(f.SequenceNumber), uploadedFiles, remoteFiles)
            }));
            var updated = await Stage(DraftStage.UpdateValues, () =>
                _restService.CallApiAsync(draftHref, new JObject { ["draft_document"] = new JObject { ["fields"] = sentFields } }, HttpMethod.Put));

            if (updated["draft_document"]?["invalid"]?.Value<bool>() == true)
            {
                var errors = new List<KeyValuePair<Tuple<int, string>, Tuple<string, string, string>>>();
                foreach (var field in updated["draft_document"]["fields"].Where(f => f["invalid"]?.Value<bool>() == true))
                {
                    var definition = (await _restService.CallApiAsync(field["definition"]["href"].ToString())).ToObject<FieldDefinitionJsonStruct>();
                    errors.Add(new KeyValuePair<Tuple<int, string>, Tuple<string, string, string>>(
                        Tuple.Create(document.ID, document.Name),
                        Tuple.Create(definition.documentFieldDefinition.identification, new RemoteDocumentHandlerController().GetTranslationName(definition), field["value"]?.ToString())));
                }
                throw new DraftException("The draft is invalid", DraftStage.UpdateValues, errors);
            }

            await Stage(DraftStage.Finalize, () => _restService.CallApiAsync(updated.GetHrefForRel("finalize"), (JToken)null, HttpMethod.Post));
        }

        private static async Task<T> Stage<T>(DraftStage stage, Func<Task<T>> step)
        {
            try
            {
                return await step();
            }
            catch (RequestException e)
            {
                throw new DraftException(e.Message, stage, new List<KeyValuePair<Tuple<int, string>, Tuple<string, string, string>>>());
            }
        }
    }
}
