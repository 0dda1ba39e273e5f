namespace VelvoNia.Common
{
	/// <summary>
	/// Marker for a library package; the app loads each package's assembly through it.
	/// </summary>
	public interface IPackage
	{
	}
}
