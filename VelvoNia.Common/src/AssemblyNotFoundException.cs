/*
 * Exception that records the name of an assembly that could not be found among the loaded ones.
 */
using System;

namespace VelvoNia.Common
{
    public sealed class AssemblyNotFoundException : Exception
    {
        public string AssemblyName { get; }

        public AssemblyNotFoundException(string assemblyName)
        {
            AssemblyName = assemblyName;
        }
    }
}
