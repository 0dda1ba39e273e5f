/*
 * Asynchronously reports the free storage space as a float value.
 */
using System.Threading.Tasks;

namespace VelvoNia.Common
{
	public interface IStorageInfo
	{
		Task<float> GetFreeSpaceAsync();
	}
}
