/*
 * Copies HTTP requests together with their content so that a copy can be sent while the first
 * message stays usable.
 */
using System.Net.Http;
using System.Threading.Tasks;

namespace CoreServices.Utils
{
    public static class HttpRequestExtensions
    {
        // https://stackoverflow.com/a/28790326
        public static async Task<HttpContent> CloneAsync(this HttpContent original)
        {
            var ms = new System.IO.MemoryStream();
            // Reads the whole body into memory, however large it is.
            await original.CopyToAsync(ms).ConfigureAwait(false);
            // Rewinds to the start so the new StreamContent reads the body from its first byte.
            ms.Position = 0;
            var clone = new StreamContent(ms);
            if (original.Headers != null)
            {
                // Content headers are copied with validating Add, so a header that fails
                // validation throws here.
                foreach (var header in original.Headers)
                    clone.Headers.Add(header.Key, header.Value);
            }
            return clone;
        }

        // https://stackoverflow.com/a/15806195
        public static async Task<HttpRequestMessage> CloneAsync(this HttpRequestMessage request)
        {
            var clone = new HttpRequestMessage();
            clone.RequestUri = request.RequestUri;
            if (request.Method != null)
            {
                clone.Method = request.Method;
            }
            if (request.Version != null)
            {
                clone.Version = request.Version;
            }
            if (request.Content != null)
            {
                // Gives the copy its own buffered body instead of sharing the first message's
                // stream.
                clone.Content = await request.Content.CloneAsync();
            }
            foreach (var prop in request.Properties)
            {
                // Property values are copied as references, so both messages point to the same
                // objects.
                clone.Properties.Add(prop);
            }
            foreach (var header in request.Headers)
            {
                // Adds without validation, so any header already on the first request is kept
                // without checks.
                clone.Headers.TryAddWithoutValidation(header.Key, header.Value);
            }
            return clone;
        }
    }
}
