/*
 * Asynchronous secure key-value storage addressed by SecureStorageKeys; both remove methods return
 * a bool.
 */
using System.Threading.Tasks;

namespace CoreServices.Interfaces
{
    public enum SecureStorageKeys
	{
        userPassword,
        /// <summary>
        /// Account is an alias that shares userPassword's value 0, so the two compare equal.
        /// </summary>
        Account = userPassword,
        refreshToken,
        identityToken
	}
    public interface ISecureStorageService
    {
		Task SetAsync(SecureStorageKeys key, string value);

		Task<string> GetAsync(SecureStorageKeys key);

		Task<bool> RemoveAsync(SecureStorageKeys key);

		Task<bool> RemoveAllAsync();
	}
}
