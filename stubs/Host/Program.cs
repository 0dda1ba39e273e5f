// A stand-in for the phone: does MainActivity's part (the packages, the device values, the app) and
// passes the console's lines to the app.
using System;
using System.Collections.Generic;
using Quality.Services;
using VelvoNia.API.Client;
using VelvoNia.Authentication;
using VelvoNia.BioAuthenticationPage;
using VelvoNia.Common;
using VelvoNia.ProjectFetcher;
using Xamarin.Forms;

namespace Quality.Host
{
    /// <summary>The package of the host's device stand-ins, where App finds them.</summary>
    public sealed class HostPackage : IPackage
    {
    }

    public static class Program
    {
        /// <summary>The packages as MainActivity hands them to App, with the host's device stand-ins.</summary>
        public static List<IPackage> Packages => new List<IPackage>
        {
            new CommonPackage(), new AuthenticationPackage(), new ApiClientPackage(), new ProjectFetcherPackage(),
            new BioAuthenticationPackage(), new HostPackage(),
        };

        /// <summary>Does what MainActivity does before and around `new App()`; the clipboard's text is written to the output.</summary>
        public static App CreateApp(Action<string> clipboard)
        {
            App.EnsureAssembliesAreLoaded(Packages);
            App.OSVersion = Environment.OSVersion.VersionString;
            MessagingCenter.Subscribe<object, string>(typeof(Program), Clipboard.TextSetSignalName, (_, text) => clipboard("(clipboard: " + text + ")"));
            var app = new App();
            App.DensityScale = 3;
            App.StatusBarHeight = 24;
            return app;
        }

        /// <summary>The screens go to the standard output; the app's console log goes to the standard error.</summary>
        public static int Main(string[] args)
        {
            var screen = Console.Out;
            Console.SetOut(Console.Error);
            using (var phone = new Phone(Console.Error))
                phone.Run(() => CreateApp(screen.WriteLine), Console.In, screen, Console.IsInputRedirected);
            return 0;
        }
    }
}
