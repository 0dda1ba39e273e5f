/*
 * Reads an embedded manifest resource as text from an assembly that is already loaded into the
 * current AppDomain. The assembly is matched by its simple name. If no loaded assembly matches, it
 * logs a warning through Logger and throws AssemblyNotFoundException.
 */
using System;
using System.IO;
using System.Linq;

using VelvoNia.Common.Extensions;

using static VelvoNia.Common.Logger;

namespace VelvoNia.Common
{
    public class Embedded : IEmbedded
    {
        public string GetResource(string resourceName, string fullAssemblyName)
        {
            // Only assemblies already loaded are searched, and the match uses GetName().Name, the
            // simple name, whatever the parameter is called.
            var executingAssembly = AppDomain.CurrentDomain.GetAssemblies()
                                                           .FirstOrDefault(a => a.GetName().Name.Is(fullAssemblyName));

            if (executingAssembly == null)
            {
                Warning($"There is no assembly called: '{fullAssemblyName}'");
                throw new AssemblyNotFoundException(fullAssemblyName);
            }
            // GetManifestResourceStream returns null for an unknown resource name, and the
            // StreamReader constructor then throws ArgumentNullException.
            using (var stream = executingAssembly.GetManifestResourceStream(resourceName))
            using (var reader = new StreamReader(stream))
                return reader.ReadToEnd();
        }
    }
}
