/*
 * Reports through one method whether a network connection is available.
 */
namespace VelvoNia.Common {
	public interface INetworkStatus {
		bool IsNetworkConnectionAvailable();
	}
}
