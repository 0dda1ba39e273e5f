using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using CoreServices;
using CoreServices.Base;
using CoreServices.BusinnessLogic;
using CoreServices.Controllers;
using CoreServices.Interfaces;
using CoreServices.PersistentSettings;
using CoreServices.StorageService.Models;
using CoreServices.Utils;
using CoreServices.VMs;
using Microsoft.AspNetCore.Builder;
using Microsoft.Extensions.DependencyInjection;
using Newtonsoft.Json.Linq;
using Quality.StandInServer;
using Quality.Services;
using Quality.Tests.VelvoNia;
using VelvoNia.Common;
using VelvoNia.ProjectFetcher;
using Xunit;

namespace Quality.Tests.Server
{
    /// <summary>
    /// The stand-in server on a port of its own and BusinessLogic joined to it as the app joins it, signed in as anna.berger on 956;
    /// the app's services where they run off-device, and plain test stand-ins of the connection, photos, device capabilities and progress bar.
    /// </summary>
    public class StandIn : IAsyncLifetime, IConnectionService, IPhotoService, global::CoreServices.IProgress, ICapabilities, ICapabilitiesBase
    {
        public const string User = "anna.berger", Password = "quality956";
        private WebApplication _app;

        public string Url { get; private set; }
        public string Folder { get; } = Directory.CreateTempSubdirectory("quality").FullName;
        public BusinessLogic Logic { get; private set; }
        public Store Store => _app.Services.GetRequiredService<Store>();

        /// <summary>Edits a copy of the seed data before the start.</summary>
        protected virtual void EditData(string folder)
        {
        }

        public virtual async Task InitializeAsync()
        {
            var data = Path.Combine(Folder, "data");
            Directory.CreateDirectory(data);
            foreach (var file in Directory.GetFiles(Path.Combine(AppContext.BaseDirectory, "data")))
            {
                File.Copy(file, Path.Combine(data, Path.GetFileName(file)));
            }
            EditData(data);
            Url = "http://127.0.0.1:" + LocalServer.FreePort();
            _app = await global::Quality.StandInServer.StandInServer.StartAsync(Url, data);
            Environment.SetEnvironmentVariable("QUALITY_INSTANCE_SERVER_URL", Url + "/instances/");
            Environment.SetEnvironmentVariable("QUALITY_CONFIGURATION_URL", Url + "/configurations/documents");

            BaseController.GetTranslation = key => key;
            Environment.SetEnvironmentVariable(DeviceService.DataDirVariable, Folder);
            var device = new DeviceService();
            IoC.RegisterConstant<IDeviceService>(device);
            IoC.RegisterConstant<ISecureStorageService>(new SecureStorage(device));
            IoC.RegisterConstant<IConnectionService>(this);
            IoC.RegisterConstant<IPhotoService>(this);
            IoC.RegisterConstant<ICapabilities>(this);
            IoC.RegisterConstant<IProjectConfigurationFetcher>(new ProjectConfigurationFetcher(new CurrentServerInstance(), new ApplicationInfo(null), new NormalHttpClient(), new Network(true)));
            Logic = new BusinessLogic(this, this, null, false);
            IoC.RegisterConstant<IBusinessLogic>(Logic);
            Logic.InitSettingsBackend();
            await Logic.Initialize();
            await Logic.FetchServers(true);
            var server = JArray.Parse(await Settings.Get(SettingsDefinitions.remote_servers_json)).First(s => (string)s["instance"] == "956");
            await Settings.Set(SettingsDefinitions.current_server, server.ToString());
            await Logic.ServerInstanceChanged();
            await SignInAsync(User, Password);
        }

        /// <summary>What the login page does: sign in, read the session, keep the credentials.</summary>
        public async Task SignInAsync(string user, string password)
        {
            await Logic.Login(user, password, false);
            await Settings.Set(SettingsDefinitions.current_username, user);
            await Settings.Set(SettingsDefinitions.authorization_type, AuthorizationType.Enterprise.ToString());
            await IoC.Get<ISecureStorageService>().SetAsync(SecureStorageKeys.Account, password);
        }

        public Task DisposeAsync() => _app.StopAsync();

        public async Task<ProjectEntity> ProjectAsync(string acronym) => (await Logic.GetAllProjectsAsync()).Single(p => p.Acronym == acronym);

        public async Task<DocumentFormEntity> FormAsync(ProjectEntity project, string identification)
        {
            var form = (await Logic.GetDocumentFormDefForProject(project)).Single(f => f.Identification == identification);
            return await Logic.GetDocumentFormWithChildren(form.GlobalID);
        }

        public CancellationTokenSource CancellationTokenSource { get; } = new CancellationTokenSource();

        public bool IsInternetAvailable => true;

        public int ThumbnailSize => 64;
        public void DeletePhotoWithThumbnails(string photoPath) => File.Delete(FileStorageService.AbsolutePath(photoPath));
        public string GetPathForPicture(string path, ImageType type) => FileStorageService.AbsolutePath(path);
        public string GetPathForAttachment(AttachementStruct attachment, ImageType type) => FileStorageService.AbsolutePath(attachment.Path);
        public string GetPathForPdfScreenshotNoCrop(string pdfName, ImageType type) => FileStorageService.AbsolutePath(pdfName);
        public string GetPathForOffice(string officeName, ImageType type) => FileStorageService.AbsolutePath(officeName);
        public Task CloneImageAsync(string originalPath, ImageType outputType, string destination = null) => Task.CompletedTask;
        public Task GenerateThumbnailsForAttachmentAsync(string fileName, MimeClass mimeClass) => Task.CompletedTask;
        public void DeletePhotosWithThumbnails(DownloadedDocumentEntity downloadedDocument) { }
        public void DeletePhotosWithThumbnails(IEnumerable<string> downloadedDocument) { }
        public void DeleteAllPhotoResources() { }
        public string GetThumbnailPath(string path) => path;

        public bool CanShowBigImages => true;
        public int MaxTextureSize() => 4096;
        public MemorySize GetDeviceRamSize() => null;
        public List<string> SupportedMimeTypes { get; } = new List<string> { "image/jpeg", "image/png", "application/pdf" };
        public List<string> SupportedImageMimeTypes { get; } = new List<string> { "image/jpeg", "image/png" };
        public List<string> SupportedOfficeMimeTypes { get; } = new List<string>();
        public List<string> SupportedUtIsOfficeMimeTypes { get; } = new List<string>();
        public List<(string extension, string mimeType)> OfficeExtensionAndMimeTypes { get; } = new List<(string, string)>();
        public OfficeType CheckOfficeType(string mime, string filename) => default;

        public ProgressMode Mode { get; set; }
        public bool IsCancellationRequested => CancellationTokenSource.IsCancellationRequested;
        public CancellationToken CancellationToken => CancellationTokenSource.Token;
        public void LinkCancellationToken(CancellationToken existingToken) { }
        public void ProgressOneStep() { }
        public void ProgressXSteps(int numberOfSteps) { }
        public void SetProgress(double progress) { }
        public void UpdateProgress(double progress, string text) { }
        public void ResetProgress() { }
        public void Cancel() => CancellationTokenSource.Cancel();
        public void OverrideCancelButtonText(string text) { }
        public void OverrideText(string text) { }
        public void OverrideNumberOfSteps(int numberOfSteps, bool resetCurrentProgress) { }
        public void Hide() { }
        public void DisableCancelButton() { }
        public void EnableCancelButton() { }
    }
}
