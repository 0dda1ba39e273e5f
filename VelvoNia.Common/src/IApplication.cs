/*
 * Describes the running application through read-only name and version strings.
 */
namespace VelvoNia.Common
{
	public interface IApplication
	{
		string DevelopmentName { get; }
		string ShortName { get; }
		string FullName { get; }
		string Version { get; }
		string FullVersion { get; }
	}
}
