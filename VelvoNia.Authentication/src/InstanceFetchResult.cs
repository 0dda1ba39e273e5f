/*
 * Outcome of fetching server instances: a status held by the Result base plus the instance
 * sequence, created only through the static factories.
 */
using System.Collections.Generic;
using VelvoNia.Common;

namespace VelvoNia.Authentication
{
	public sealed class InstanceFetchResult : Result<InstanceFetchStatus>
	{
		public IEnumerable<ServerInstance> Instances { get; }

		private InstanceFetchResult(InstanceFetchStatus status, IEnumerable<ServerInstance> instances, int errorCode = default(int), string[] data = default(string[])) : base(status, errorCode, data)
		{
			Instances = instances;
		}

		/// <summary>
		/// Stores the given sequence as it is, so Instances can be null here if the caller passes
		/// null.
		/// </summary>
		public static InstanceFetchResult Successful(IEnumerable<ServerInstance> instances)
			=> new InstanceFetchResult(InstanceFetchStatus.Successful, instances);

		/// <summary>
		/// Every non-successful factory passes a new empty list, so Instances is never null on a
		/// failure.
		/// </summary>
		public static InstanceFetchResult Unsuccessful()
			=> new InstanceFetchResult(InstanceFetchStatus.Unsuccessful, new List<ServerInstance>());

		/// <summary>
		/// The only factory that sets an error code; the others leave it at 0 and data at null.
		/// </summary>
		public static InstanceFetchResult Unsuccessful(int errorCode)
			=> new InstanceFetchResult(InstanceFetchStatus.Unsuccessful, new List<ServerInstance>(), errorCode);

		public static InstanceFetchResult NoInternet()
			=> new InstanceFetchResult(InstanceFetchStatus.NoInternet, new List<ServerInstance>());

		public static InstanceFetchResult Canceled()
			=> new InstanceFetchResult(InstanceFetchStatus.Canceled, new List<ServerInstance>());

		public static InstanceFetchResult CountNotFoundApplicationKeys()
			=> new InstanceFetchResult(InstanceFetchStatus.CountNotFoundApplicationKeys, new List<ServerInstance>());

		public static InstanceFetchResult ServerUnavailable()
			=> new InstanceFetchResult(InstanceFetchStatus.ServerUnavailable, new List<ServerInstance>());
	}
}
