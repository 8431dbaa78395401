using MaxBotApi.Models;
using System;
using System.Net.Http;
using System.Net.Http.Json;
using System.Security.Principal;
using System.Text;
using System.Text.Json;
using System.Threading.Tasks;

namespace MaxBotApi.Extensions
{
    #region API Request
    /// <summary>
    /// Sends a request with the given method to the given URL and returns the raw response without
    /// checking its status.
    /// </summary>
    internal static class RedirectSendAsync
    {
        public static async Task<HttpResponseMessage> Redirect(this HttpClient client, string url, HttpMethod method)
        {
            HttpRequestMessage request = new HttpRequestMessage(method, url);
            HttpResponseMessage response = await client.SendAsync(request);
            return response;
        }
        public static async Task<HttpResponseMessage> Redirect(this HttpContent client, string url, HttpMethod method)
        {
            HttpRequestMessage request = new HttpRequestMessage(method, url);
            request.Content = client;
            // This overload sends through a new HttpClient created for the call rather than one
            // held by the caller.
            var response = await new HttpClient().SendAsync(request);
            return response;
        }
    }
    #endregion

    #region Web request editor
    public static class UriBuilderExtensions
    {
        public static Uri AddQuery(this Uri url, string name, string value)
        {
            var encodedName = Uri.EscapeDataString(name);
            var encodedValue = Uri.EscapeDataString(value);

            var builder = new StringBuilder(url.AbsoluteUri);
            var startIndex = builder.Length;

            if (url.Query == string.Empty)
            {
                url.GetComponents(UriComponents.PathAndQuery, UriFormat.UriEscaped);
                // When there is no query yet, a '/' is added before '?' unless the URL already
                // ends with one.
                if (builder[builder.Length - 1] != '/')
                {
                    startIndex += 1;
                    builder.Append('/');
                }
                builder.Append("?");
                startIndex += 1;
            }

            // A query longer than the bare "?" already has pairs, so '&' separates the new one.
            if (url.Query.Length > 1)
            {
                builder.Append('&');
                startIndex++;
            }

            builder.Append(encodedName);
            builder.Append('=');
            builder.Append(encodedValue);
            return new Uri(builder.ToString());
        }
    }
    #endregion
}
