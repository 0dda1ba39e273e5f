// A stand-in for the phone: starts the app on the host and passes the console's lines to it.
using System;
using Xamarin.Forms;

namespace Quality.Host
{
    public static class Program
    {
        /// <summary>Runs Quality.App, or the Application type named by the arguments: an assembly's path and a type name.</summary>
        public static int Main(string[] args)
        {
            var appType = args.Length >= 2
                ? System.Reflection.Assembly.LoadFrom(args[0]).GetType(args[1], true)
                : System.Type.GetType("Quality.App, Quality");
            if (appType == null)
            {
                Console.Error.WriteLine("Quality.App is not in the build; give an assembly's path and an Application type's name.");
                return 2;
            }
            using (var phone = new Phone(Console.Error))
                phone.Run(() => (Application)Activator.CreateInstance(appType), Console.In, Console.Out, Console.IsInputRedirected);
            return 0;
        }
    }
}
