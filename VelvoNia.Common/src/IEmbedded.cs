/*
 * Fetches a resource by name from a named assembly, returning it as a string.
 */
namespace VelvoNia.Common
{
	public interface IEmbedded
	{
		string GetResource(string resourceName, string fullAssemblyName);
	}
}
