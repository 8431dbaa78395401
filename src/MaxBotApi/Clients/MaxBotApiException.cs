/*
 * Defines an exception that carries a numeric status code (0 by default) and the raw response text
 * alongside the message, and includes both in its string form.
 */
using MaxBotApi.Models;
using System;
using MaxBotApi.Extensions;
using System.Net.Http;

namespace MaxBotApi.Clients
{
    #region Api Objects
    class MaxBotApiException : Exception
    {
        public int StatusCode { get; }
        public string? ResponseContent { get; }

        public MaxBotApiException(
            string message,
            int statusCode = 0,
            string? responseContent = null) : base(message)
        {
            StatusCode = statusCode;
            ResponseContent = responseContent;
        }

        /// <summary>
        /// For status 404 and message "Not found", this gives "MaxBotApiException [404]: Not
        /// found"; the response text is added on a new line only when it is non-empty.
        /// </summary>
        public override string ToString() => $"MaxBotApiException [{StatusCode}]: {Message}{(string.IsNullOrEmpty(ResponseContent) ? "" : "\nResponse: " + ResponseContent)}";
    }
    #endregion
}
