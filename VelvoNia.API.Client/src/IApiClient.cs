/*
 * Contract for VelvoNia API calls: single JSON requests, raw streams, file uploads, paged
 * collection and Lua script runs. Each call takes a cancellation token and an optional timeout.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;
using Newtonsoft.Json.Linq;
using VelvoNia.Common;

namespace VelvoNia.API.Client
{
    public interface IApiClient
    {
        /// <summary>
        /// Returns the raw 200 response body; the caller owns and disposes the stream.
        /// </summary>
        Task<Stream> RequestStreamAsync(HttpMethod httpMethod, Uri apiPath, System.Threading.CancellationToken cancellationToken, string contentJson = null, TimeSpan? customTimeout = null);

        Task<T> RequestAsync<T>(HttpMethod httpMethod, Uri apiPath, System.Threading.CancellationToken cancellationToken, string contentJson = null, TimeSpan? customTimeout = null);

        Task<T> RequestAsync<T>(HttpMethod httpMethod, HttpStatusCode expectedResponse, Uri apiPath, System.Threading.CancellationToken cancellationToken, string contentJson = null, TimeSpan? customTimeout = null);

        Task<Uri> UploadAsync(AttachmentData data, System.Threading.CancellationToken cancellationToken, TimeSpan? customTimeout = null);

        /// <summary>
        /// Returns the items of every page, taken from the array named jsonObjectName.
        /// </summary>
        Task<List<JToken>> RequestAllAsync(Uri apiPath, string jsonObjectName, System.Threading.CancellationToken cancellationToken, IProgress progress = null, string contentJson = null, TimeSpan? customTimeout = null);

        Task<JToken> RequestLuaScriptAsync(ILuaRequest luaRequest, System.Threading.CancellationToken cancellationToken, TimeSpan? customTimeout = null);
    }
}
