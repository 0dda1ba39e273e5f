// Stand-in for the OpenID Connect sign-in provider of single sign-on (a sign-in service is not rebuilt):
// discovery, userinfo, a plain sign-in form that checks the users of data/seed.json, the code (PKCE S256) and
// refresh token grants, RS256 tokens signed with a key made at start, keys and end session.
using System.Collections.Concurrent;
using System.Net;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json.Nodes;
using Microsoft.AspNetCore.WebUtilities;
using Microsoft.IdentityModel.JsonWebTokens;
using Microsoft.IdentityModel.Tokens;

namespace Quality.StandInServer
{
    public sealed class Oidc
    {
        public const string Base = "/sso";
        public const string ClientId = "com.example.quality";
        public const string ApiAudience = "quality-backend";
        private const string SessionCookie = "sso_session";

        public static readonly string[] RedirectUris =
        {
            "com.example.quality://id.vendor.example/android/com.example.quality/callback",
            "com.example.quality://id-intern.vendor.example/android/com.example.quality/callback"
        };

        private readonly Store _store;
        private readonly RsaSecurityKey _key = new RsaSecurityKey(RSA.Create(2048)) { KeyId = Guid.NewGuid().ToString("N") };
        private readonly JsonWebTokenHandler _handler = new JsonWebTokenHandler();
        private readonly ConcurrentDictionary<string, Grant> _codes = new ConcurrentDictionary<string, Grant>();
        private readonly ConcurrentDictionary<string, Grant> _refreshTokens = new ConcurrentDictionary<string, Grant>();

        public Oidc(Store store)
        {
            _store = store;
        }

        /// <summary>A signed-in user's provider session (Sid) and what the authorize request asked for.</summary>
        private sealed record Grant(string Username, string Sid, string RedirectUri, string Challenge, string Nonce);

        public static string Issuer(HttpRequest r) => $"{r.Scheme}://{r.Host}{Base}";

        /// <summary>The user an access token of this provider was issued to; null when the token is not valid or has expired.</summary>
        public async Task<string> UserAsync(HttpRequest r, string token)
        {
            var result = await Validate(r, token, ApiAudience, true);
            return result.IsValid ? (string)result.Claims["sub"] : null;
        }

        public void Map(WebApplication app)
        {
            app.MapGet(Base + "/.well-known/openid-configuration", (HttpRequest r) => Results.Json(new Dictionary<string, object>
            {
                ["issuer"] = Issuer(r),
                ["authorization_endpoint"] = Issuer(r) + "/authorize",
                ["token_endpoint"] = Issuer(r) + "/token",
                ["jwks_uri"] = Issuer(r) + "/keys",
                ["userinfo_endpoint"] = Issuer(r) + "/userinfo",
                ["end_session_endpoint"] = Issuer(r) + "/logout",
                ["response_types_supported"] = new[] { "code" },
                ["grant_types_supported"] = new[] { "authorization_code", "refresh_token" },
                ["subject_types_supported"] = new[] { "public" },
                ["id_token_signing_alg_values_supported"] = new[] { SecurityAlgorithms.RsaSha256 },
                ["code_challenge_methods_supported"] = new[] { "S256" },
                ["scopes_supported"] = new[] { "openid", "profile", "offline_access" }
            }));
            app.MapGet(Base + "/keys", () =>
            {
                var key = _key.Rsa.ExportParameters(false);
                return Results.Json(new { keys = new[] { new { kty = "RSA", use = "sig", alg = SecurityAlgorithms.RsaSha256, kid = _key.KeyId, n = Base64UrlEncoder.Encode(key.Modulus), e = Base64UrlEncoder.Encode(key.Exponent) } } });
            });
            app.MapGet(Base + "/userinfo", async (HttpRequest r) =>
            {
                var header = (string)r.Headers.Authorization ?? "";
                var user = _store.User(header.StartsWith("Bearer ") ? await UserAsync(r, header.Substring(7)) : null);
                return user == null ? Results.Json(new { error = "invalid_token" }, statusCode: 401) : Results.Json(Profile(user));
            });
            app.MapGet(Base + "/authorize", (HttpRequest r) => Authorize(r, null));
            app.MapPost(Base + "/authorize", async (HttpContext c) =>
            {
                var form = await c.Request.ReadFormAsync();
                var user = _store.User(form["username"]);
                if (user == null || (string)user["password"] != form["password"] || !Registered(c.Request))
                {
                    return Authorize(c.Request, "Wrong user name or password.");
                }

                var sid = Guid.NewGuid().ToString("N");
                var code = Guid.NewGuid().ToString("N");
                var q = c.Request.Query;
                _codes[code] = new Grant(((string)user["username"]).ToLowerInvariant(), sid, q["redirect_uri"], q["code_challenge_method"] == "S256" ? (string)q["code_challenge"] : null, q["nonce"]);
                c.Response.Cookies.Append(SessionCookie, sid, new CookieOptions { Path = Base, HttpOnly = true });
                return Results.Redirect(WithQuery(q["redirect_uri"], ("code", code), ("state", q["state"])));
            });
            app.MapPost(Base + "/token", async (HttpRequest r) =>
            {
                var form = await r.ReadFormAsync();
                Grant grant = null;
                var refreshToken = (string)form["refresh_token"];
                var valid = form["client_id"] == ClientId && (string)form["grant_type"] switch
                {
                    "authorization_code" => _codes.TryRemove(form["code"].ToString(), out grant) && grant.RedirectUri == form["redirect_uri"]
                        && grant.Challenge == Base64UrlEncoder.Encode(SHA256.HashData(Encoding.ASCII.GetBytes(form["code_verifier"].ToString()))),
                    "refresh_token" => refreshToken != null && _refreshTokens.TryGetValue(refreshToken, out grant),
                    _ => false
                };
                if (!valid)
                {
                    return Results.Json(new { error = "invalid_grant" }, statusCode: 400);
                }

                if ((string)form["grant_type"] == "authorization_code")
                {
                    refreshToken = Guid.NewGuid().ToString("N") + Guid.NewGuid().ToString("N");
                    _refreshTokens[refreshToken] = grant with { Nonce = null };
                }

                var seconds = int.TryParse(Environment.GetEnvironmentVariable("QUALITY_SSO_TOKEN_SECONDS"), out var s) && s > 0 ? s : 3600;
                return Results.Json(new
                {
                    access_token = Token(r, grant, ApiAudience, seconds),
                    token_type = "Bearer",
                    expires_in = seconds,
                    id_token = Token(r, grant, ClientId, seconds),
                    refresh_token = refreshToken
                });
            });
            app.MapGet(Base + "/logout", async (HttpContext c) =>
            {
                var hint = await Validate(c.Request, c.Request.Query["id_token_hint"], ClientId, false);
                var sid = hint.IsValid ? (string)hint.Claims["sid"] : c.Request.Cookies[SessionCookie];
                foreach (var token in _refreshTokens.Where(t => t.Value.Sid == sid))
                {
                    _refreshTokens.TryRemove(token.Key, out _);
                }

                c.Response.Cookies.Delete(SessionCookie, new CookieOptions { Path = Base });
                var target = (string)c.Request.Query["post_logout_redirect_uri"];
                return target == null ? Results.Content("<html><body><p>You are signed out.</p></body></html>", "text/html")
                    : Results.Redirect(WithQuery(target, ("state", c.Request.Query["state"])));
            });
        }

        private static bool Registered(HttpRequest r) => r.Query["client_id"] == ClientId && RedirectUris.Contains((string)r.Query["redirect_uri"]);

        private static IResult Authorize(HttpRequest r, string error)
        {
            if (!Registered(r) || r.Query["response_type"] != "code")
            {
                return Results.Content("Unknown client, redirect URI or response type.", "text/plain", Encoding.UTF8, 400);
            }

            var message = error == null ? "" : $"<p class=\"error\">{WebUtility.HtmlEncode(error)}</p>";
            return Results.Content($"<html><body><h1>Sign in</h1>{message}<form method=\"post\" action=\"{WebUtility.HtmlEncode(r.Path + r.QueryString)}\">"
                + "<input name=\"username\"/><input name=\"password\" type=\"password\"/><button type=\"submit\">Sign in</button></form></body></html>", "text/html", Encoding.UTF8);
        }

        private static string WithQuery(string uri, params (string Key, string Value)[] parameters) =>
            QueryHelpers.AddQueryString(uri, parameters.Where(p => p.Value != null).Select(p => new KeyValuePair<string, string>(p.Key, p.Value)));

        private static Dictionary<string, object> Profile(JsonObject user) => new Dictionary<string, object>
        {
            ["sub"] = ((string)user["username"]).ToLowerInvariant(),
            ["preferred_username"] = ((string)user["username"]).ToLowerInvariant(),
            ["name"] = $"{user["firstname"]} {user["lastname"]}"
        };

        private string Token(HttpRequest r, Grant grant, string audience, int seconds)
        {
            var claims = Profile(_store.User(grant.Username));
            claims["sid"] = grant.Sid;
            if (audience == ClientId && grant.Nonce != null)
            {
                claims["nonce"] = grant.Nonce;
            }

            return _handler.CreateToken(new SecurityTokenDescriptor
            {
                Issuer = Issuer(r),
                Audience = audience,
                Expires = DateTime.UtcNow.AddSeconds(seconds),
                Claims = claims,
                SigningCredentials = new SigningCredentials(_key, SecurityAlgorithms.RsaSha256)
            });
        }

        private Task<TokenValidationResult> Validate(HttpRequest r, string token, string audience, bool lifetime) =>
            _handler.ValidateTokenAsync(token ?? "", new TokenValidationParameters
            {
                ValidIssuer = Issuer(r),
                ValidAudience = audience,
                IssuerSigningKey = _key,
                ValidateLifetime = lifetime,
                ClockSkew = TimeSpan.Zero
            });
    }
}
