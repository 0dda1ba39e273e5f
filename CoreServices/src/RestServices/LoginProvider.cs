/*
 * Logs a user in and out against the REST API's auth endpoint. Login posts the credentials plus
 * "1" or "0" for loginWithToken. It stores the returned token as a new user on the same service
 * instance it then returns. Logout deletes that token and reports success only for an HTTP 204
 * response.
 */
using System;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;

namespace CoreServices.RestServices
{
    public class LoginRequest
    {
        public string username;
        public string password;
        public string rsa;
    }

    public class LoginProvider
    {
        /// <summary>
        /// The token comes from the "token" property of the response and is attached to the
        /// service's user, whose token Logout deletes.
        /// </summary>
        public async Task<RestService> Login(RestService service, string username, string password, bool loginWithToken)
        {
            LoginRequest request = new LoginRequest() { username = username, password = password, rsa = loginWithToken ? "1" : "0" };
            var token = await service.CallApiAsync<LoginRequest, Newtonsoft.Json.Linq.JToken>("api/auth", request, HttpMethod.Post);

            // Replaces any user already set on the service; UserId is the username that was passed
            // in.
            service.user = new RestUser()
            {
                UserId = username,
                Token = token["token"].ToString()
            };

            return service;
        }

        public async Task<bool> Logout(RestService service)
        {
            try
            {
                // When the user has no token, one is refreshed first and its value is used in the
                // path. Any exception, including one from a null user, gives false instead of
                // propagating.
                var response = await service.CallApiForHttpResponseAsync($"api/auth/{service.user.Token ?? await service.RefreshUsersToken()}", null, HttpMethod.Delete);
                if (response.StatusCode == HttpStatusCode.NoContent)
                {
                    AppCenterUtils.TrackEvent("Logout");
                    return true;
                }

                return false;
            }
            catch (Exception)
            {
                return false;
            }
        }
    }
}
