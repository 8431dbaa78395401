/*
 * Provides HTTP request helpers. Extension methods send a request built from a URL and method,
 * either through the caller's HttpClient or, when content is given, through one static client. A
 * URI extension appends an escaped name=value pair to the query string.
 */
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
    internal static class RedirectSendAsync
    {
        static readonly HttpClient s_client = new HttpClient();

        public static async Task<HttpResponseMessage> Redirect(this HttpClient client, string url, HttpMethod method)
        {
            HttpRequestMessage request = new HttpRequestMessage(method, url);
            HttpResponseMessage response = await client.SendAsync(request);
            return response;
        }
        public static async Task<HttpResponseMessage> Redirect(this HttpContent content, string url, HttpMethod method)
        {
            HttpRequestMessage request = new HttpRequestMessage(method, url);
            request.Content = content;
            // This overload sends through one HttpClient shared by all calls rather than one
            // held by the caller.
            var response = await s_client.SendAsync(request);
            return response;
        }
    }
    #endregion

    #region Web request editor
    public static class UriBuilderExtensions
    {
        public static Uri AddQuery(this Uri url, string name, string value)
        {
            // Escaping keeps an '&' or '=' inside the name or value from splitting the pair.
            var encodedName = Uri.EscapeDataString(name);
            var encodedValue = Uri.EscapeDataString(value);

            var builder = new StringBuilder(url.AbsoluteUri);

            if (url.Query == string.Empty)
            {
                builder.Append("?");
            }

            if (url.Query.Length > 1)
            {
                builder.Append('&');
            }

            builder.Append(encodedName);
            builder.Append('=');
            builder.Append(encodedValue);
            return new Uri(builder.ToString());
        }
    }
    #endregion
}
