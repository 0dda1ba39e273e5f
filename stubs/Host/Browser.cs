// A stand-in for the phone's browser (the tab that single sign-on opens): it loads the sign-in provider's
// pages, shows them as text and takes the user name and password from the console (signin, cancel).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;
using IdentityModel.OidcClient.Browser;

namespace Quality.Host
{
    public class Browser : IBrowser
    {
        private readonly HttpClient _http = new HttpClient(new HttpClientHandler { CookieContainer = new CookieContainer(), AllowAutoRedirect = false });
        private TaskCompletionSource<BrowserResult> _open;
        private string _endUrl;
        private Uri _formAction;

        /// <summary>Adds the browser's commands to the phone's command table.</summary>
        public Browser()
        {
            if (Phone.Current != null)
            {
                Phone.Current.Commands["signin"] = SignIn;
                Phone.Current.Commands["cancel"] = _ => Close(new BrowserResult { ResultType = BrowserResultType.UserCancel }) ? "(the browser was closed)" : "the browser is not open";
            }
        }

        /// <summary>Opens the start URL and returns when a page redirects to the end URL (the app's callback), or when the user cancels.</summary>
        public async Task<BrowserResult> InvokeAsync(BrowserOptions options, CancellationToken cancellationToken = default)
        {
            var open = _open = new TaskCompletionSource<BrowserResult>(TaskCreationOptions.RunContinuationsAsynchronously);
            _endUrl = options.EndUrl;
            using (cancellationToken.Register(() => Close(new BrowserResult { ResultType = BrowserResultType.UserCancel })))
            {
                var page = await Load(new HttpRequestMessage(HttpMethod.Get, options.StartUrl));
                if (Phone.Current != null)
                {
                    Phone.Current.Note(page);
                    Phone.Current.WaitsForUser = _open != null;
                }
                return await open.Task;
            }
        }

        /// <summary>signin &lt;user&gt; &lt;password&gt;: fills the page's form and sends it.</summary>
        private string SignIn(string argument)
        {
            var parts = argument.Split(' ', 2, StringSplitOptions.RemoveEmptyEntries);
            if (_open == null || _formAction == null)
                return "the browser shows no sign-in form";
            if (parts.Length < 2)
                return "signin <user> <password>";
            var form = new FormUrlEncodedContent(new Dictionary<string, string> { ["username"] = parts[0], ["password"] = parts[1] });
            return Task.Run(() => Load(new HttpRequestMessage(HttpMethod.Post, _formAction) { Content = form })).GetAwaiter().GetResult();
        }

        /// <summary>Follows redirects until the end URL (which closes the browser) or a page, which it returns as text.</summary>
        private async Task<string> Load(HttpRequestMessage request)
        {
            try
            {
                while (true)
                {
                    var response = await _http.SendAsync(request);
                    var location = response.Headers.Location == null ? null : new Uri(request.RequestUri, response.Headers.Location);
                    if (location != null && location.OriginalString.StartsWith(_endUrl, StringComparison.OrdinalIgnoreCase))
                    {
                        Close(new BrowserResult { ResultType = BrowserResultType.Success, Response = location.OriginalString });
                        return "(the browser returned to the app)";
                    }
                    if (location == null)
                        return Show(request.RequestUri, (int)response.StatusCode, await response.Content.ReadAsStringAsync());
                    request = new HttpRequestMessage(HttpMethod.Get, location);
                }
            }
            catch (HttpRequestException ex)
            {
                Close(new BrowserResult { ResultType = BrowserResultType.HttpError, Error = ex.Message });
                return "browser: " + ex.Message;
            }
        }

        /// <summary>The page's text, its fields and buttons, and the commands that answer it.</summary>
        private string Show(Uri url, int status, string html)
        {
            var action = Regex.Match(html, "<form[^>]*action=\"([^\"]*)\"");
            _formAction = action.Success ? new Uri(url, WebUtility.HtmlDecode(action.Groups[1].Value)) : null;
            var text = Regex.Replace(html, "<input[^>]*name=\"([^\"]*)\"[^>]*>", "[$1] ");
            text = Regex.Replace(text, "<button[^>]*>", "[");
            text = Regex.Replace(text, "</button>", "]");
            text = Regex.Replace(text, "</?(h1|p|form|div|br)[^>]*>", "\n");
            var lines = WebUtility.HtmlDecode(Regex.Replace(text, "<[^>]*>", "")).Split('\n').Select(l => l.Trim()).Where(l => l.Length > 0);
            return "browser: " + url.GetLeftPart(UriPartial.Path) + (status == 200 ? "" : " (" + status + ")") + Environment.NewLine
                + string.Concat(lines.Select(l => "  " + l + Environment.NewLine))
                + (_formAction != null ? "  (signin <user> <password>, or cancel)" : "  (cancel closes the browser)");
        }

        private bool Close(BrowserResult result)
        {
            var open = _open;
            _open = null;
            _formAction = null;
            if (Phone.Current != null)
                Phone.Current.WaitsForUser = false;
            return open != null && open.TrySetResult(result);
        }
    }
}
