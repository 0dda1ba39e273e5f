using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading.Tasks;
using CoreServices;
using CoreServices.BusinnessLogic;
using Microsoft.Extensions.DependencyInjection;
using Quality.Host;
using Quality.Services;
using Quality.StandInServer;
using SkiaSharp;
using Xunit;

namespace Quality.Tests.Documents
{
    [Collection("Environment")]
    public class DocumentJobTests
    {
        [Fact]
        public async Task ADocumentCreatedFromAPhotoOnThePhoneIsUploadedWithItsValuesAndTheStartPageCountsIt()
        {
            var folder = Directory.CreateTempSubdirectory("quality").FullName;
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            var url = "http://127.0.0.1:" + ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            var server = await global::Quality.StandInServer.StandInServer.StartAsync(url, Path.Combine(AppContext.BaseDirectory, "data"));
            Environment.SetEnvironmentVariable("QUALITY_INSTANCE_SERVER_URL", url + "/instances/");
            Environment.SetEnvironmentVariable("QUALITY_CONFIGURATION_URL", url + "/configurations/documents");
            Environment.SetEnvironmentVariable(DeviceService.DataDirVariable, folder);
            var photo = Path.Combine(folder, "site.jpg");
            File.WriteAllBytes(photo, SKImage.FromBitmap(new SKBitmap(8, 8)).Encode(SKEncodedImageFormat.Jpeg, 90).ToArray());
            var appVersion = BusinessLogic.AppVersion;
            try
            {
                using (var phone = new Phone())
                {
                    phone.Start(() => new global::Quality.App());
                    foreach (var line in new[] { "tap PickServerInstanceCommand", "tap Stand-in 956", "type UserName anna.berger", "type Password quality956", "tap LoginCommand",
                        "tap North bridge", "wait QTY_quality", "tap Quality", "tap DownloadDocumentTypePageTest", "wait CreateButtonCommand", "tap CreateButtonCommand",
                        "tap NewFromPhotosCommand", "photo " + photo, "photo", "type QTY_title Crack", "tap QTY_trade Civil works", "tap QTY_defect Crack", "type QTY_due 2026-12-20",
                        "tap saveButtonTest", "tap UploadCommand", "answer yes" })
                    {
                        phone.Execute(line);
                    }

                    Assert.Contains("The documents were uploaded", phone.Execute(""));
                    Assert.Contains("- Crack | sent", phone.Execute("answer OK"));
                    Assert.Contains("label #CreateCount: 1", phone.Execute("tap BackButtonTest"));
                }

                var document = server.Services.GetRequiredService<Store>().Documents.Last();
                Assert.Equal(new[] { "Crack", "[\"open\"]", "[\"civil\"]", "[\"crack\"]", "2026-12-20" },
                    new[] { "QTY_title", "QTY_status", "QTY_trade", "QTY_defect", "QTY_due" }.Select(field => document["values"][field].ToJsonString().Trim('"')));
                Assert.Single(document["values"]["QTY_photos"].AsArray());
            }
            finally
            {
                BusinessLogic.AppVersion = appVersion;
                ConfigurableSettings.SupportedBackend = SupportedBackends.Fieldapp;
                await server.StopAsync();
            }
        }
    }
}
