/*
 * An asynchronous key-value string store whose set and remove operations return a success flag.
 */
using System.Threading.Tasks;

namespace VelvoNia.Common
{
	public interface ISecureStorage
	{
		Task<bool> SetAsync(string key, string value);
		Task<string> GetAsync(string key);
		Task<bool> RemoveAsync(string key);
		Task<bool> RemoveAllAsync();
	}
}
