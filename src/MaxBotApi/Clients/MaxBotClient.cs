/*
 * A blocking HTTP client for the bot API. Each interface method builds an address from BaseUrl
 * plus a path and query and hands it to Send, which runs SendAsync on the thread pool and waits
 * for it. SendAsync sends a non-null body as JSON with null members left out; EnsureSuccess turns
 * a non-2xx answer into MaxBotApiException before the text is deserialized into the requested
 * type. Every HttpClient made here shares one lazily built handler, so the proxy is resolved once,
 * from the BaseUrl in effect on the first call. The long poll, the upload and the downloads use
 * their own clients with other timeouts, and downloads send no Authorization header.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using MaxBotApi.Extensions;
using MaxBotApi.Interfaces;
using MaxBotApi.Models;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace MaxBotApi.Clients
{
    /// <summary>
    /// HTTP client of the MAX Bot API. Every call blocks until the answer comes and throws
    /// MaxBotApiException with the server's message when the status is not 2xx.
    /// </summary>
    public class MaxBotClient : IMaxBotClient
    {
        /// <summary>
        /// Ignoring nulls shapes the anonymous bodies: UpdateChat with a null title sends only pin
        /// and notify. When reading, JSON nulls leave the property at its default.
        /// </summary>
        static readonly JsonSerializerSettings Settings = new JsonSerializerSettings { NullValueHandling = NullValueHandling.Ignore };

        readonly string _token;
        readonly int _timeout;
        /// <summary>
        /// Shared by every HttpClient this class creates. Clients are built with disposeHandler
        /// false, so disposing a per-call client leaves the handler usable.
        /// </summary>
        HttpClientHandler _handler;
        /// <summary>
        /// Default client for ordinary calls. Send creates it on first use with _timeout seconds
        /// and keeps it.
        /// </summary>
        HttpClient _client;

        /// <summary>
        /// Address of the API server; the proxy is chosen for it on the first call.
        /// </summary>
        public string BaseUrl { get; set; } = "https://platform-api2.max.ru";

        /// <summary>
        /// The token goes into the Authorization header exactly as given, with no prefix added. The
        /// timeout is in seconds. Nothing connects here.
        /// </summary>
        public MaxBotClient(string access_Token, int timeout)
        {
            _token = access_Token;
            _timeout = timeout;
        }

        #region http
        /// <summary>
        /// The proxy of the host's proxy.ini: HTTP or SOCKS when set by hand or by the system; no
        /// proxy item leaves the handler's default.
        /// </summary>
        HttpClientHandler Handler
        {
            get
            {
                if (_handler == null)
                {
                    _handler = new HttpClientHandler();
                    // The proxy is looked up for BaseUrl as it is now. A later change of BaseUrl
                    // does not rebuild the handler.
                    var proxy = new ClassProxy().GetWebProxy(BaseUrl);
                    // A null proxy, or one that is neither HTTP nor SOCKS, leaves the handler's
                    // default proxy settings.
                    if (proxy != null && (proxy.IsHTTP || proxy.IsSOCKS))
                    {
                        _handler.Proxy = new WebProxy($"{(proxy.IsSOCKS ? "socks5" : "http")}://{proxy.Address}:{proxy.Port}")
                        {
                            Credentials = proxy.Authentication ? new NetworkCredential(proxy.Username, proxy.Password) : null
                        };
                        _handler.UseProxy = true;
                    }
                }
                return _handler;
            }
        }

        HttpClient CreateClient(int seconds, bool authorized = true)
        {
            // The false keeps the shared handler alive when this client is disposed. Each client
            // carries its own timeout.
            var client = new HttpClient(Handler, false) { Timeout = TimeSpan.FromSeconds(seconds) };
            // Downloads pass false, so the token is not sent to attachment URLs.
            if (authorized)
                client.DefaultRequestHeaders.TryAddWithoutValidation("Authorization", _token);
            return client;
        }

        Uri Url(string path) => new Uri(BaseUrl.TrimEnd('/') + path);

        /// <summary>
        /// Runs the request off the caller's thread and waits, so a host with a UI context does not deadlock.
        /// </summary>
        static T Wait<T>(Func<Task<T>> request) => Task.Run(request).GetAwaiter().GetResult();

        /// <summary>
        /// A caller-supplied client wins; otherwise the lazily created default client is used.
        /// </summary>
        T Send<T>(HttpMethod method, Uri url, object? body = null, HttpClient? client = null) =>
            Wait(() => SendAsync<T>(method, url, body, client ?? (_client ??= CreateClient(_timeout))));

        static async Task<T> SendAsync<T>(HttpMethod method, Uri url, object? body, HttpClient client)
        {
            HttpResponseMessage response;
            // Calls without a body go through the Redirect extension. Calls with a body send it as
            // UTF-8 JSON.
            if (body == null)
            {
                response = await client.Redirect(url.ToString(), method);
            }
            else
            {
                var request = new HttpRequestMessage(method, url)
                {
                    Content = new StringContent(JsonConvert.SerializeObject(body, Settings), Encoding.UTF8, "application/json")
                };
                response = await client.SendAsync(request);
            }
            var text = await EnsureSuccess(response);
            return JsonConvert.DeserializeObject<T>(text, Settings);
        }

        /// <summary>
        /// Returns the answer's text; a non-2xx answer throws with the message of its {code, message} body.
        /// </summary>
        static async Task<string> EnsureSuccess(HttpResponseMessage response)
        {
            // The text is read before the status check because both the success and the error path
            // need it.
            var text = await response.Content.ReadAsStringAsync();
            if (response.IsSuccessStatusCode)
                return text;
            string message;
            // Only a JSON object body yields a message. Non-JSON text is caught, and the message
            // falls back to the reason phrase, then the raw text. The exception keeps the status
            // code and the raw body.
            try { message = JObject.Parse(text)["message"]?.ToString(); }
            catch (JsonException) { message = null; }
            throw new MaxBotApiException(message ?? response.ReasonPhrase ?? text, (int)response.StatusCode, text);
        }
        #endregion

        BotInfo IMaxBotClient.GetBotInfo() => Send<BotInfo>(HttpMethod.Get, Url("/me"));

        ChatsResponse IMaxBotClient.GetChats(int count, long? marker)
        {
            // Count is always sent; marker is added only when it is non-null.
            var url = Url("/chats").AddQuery("count", count.ToString());
            if (marker != null)
                url = url.AddQuery("marker", marker.ToString());
            return Send<ChatsResponse>(HttpMethod.Get, url);
        }

        Chat IMaxBotClient.GetChatById(long chatId) => Send<Chat>(HttpMethod.Get, Url($"/chats/{chatId}"));

        /// <summary>
        /// Null members are dropped by Settings, so only the values given are sent.
        /// </summary>
        Chat IMaxBotClient.UpdateChat(long chatId, string? title, string? pin, bool? notify) =>
            Send<Chat>(HttpMethod.Patch, Url($"/chats/{chatId}"), new { title, pin, notify });

        ResponseBase IMaxBotClient.DeleteChat(long chatId) => Send<ResponseBase>(HttpMethod.Delete, Url($"/chats/{chatId}"));

        ResponseBase IMaxBotClient.SendChatAction(long chatId, string action) =>
            Send<ResponseBase>(HttpMethod.Post, Url($"/chats/{chatId}/actions"), new { action });

        PinnedMessageResponse IMaxBotClient.GetPinnedMessage(long chatId) =>
            Send<PinnedMessageResponse>(HttpMethod.Get, Url($"/chats/{chatId}/pin"));

        /// <summary>
        /// The anonymous member name message_id becomes the JSON field name.
        /// </summary>
        ResponseBase IMaxBotClient.PinMessage(long chatId, string messageId, bool notify) =>
            Send<ResponseBase>(HttpMethod.Put, Url($"/chats/{chatId}/pin"), new { message_id = messageId, notify });

        ResponseBase IMaxBotClient.UnpinMessage(long chatId) => Send<ResponseBase>(HttpMethod.Delete, Url($"/chats/{chatId}/pin"));

        ChatMember IMaxBotClient.GetBotMembership(long chatId) => Send<ChatMember>(HttpMethod.Get, Url($"/chats/{chatId}/members/me"));

        ResponseBase IMaxBotClient.RemoveBotFrom(long chatId) => Send<ResponseBase>(HttpMethod.Delete, Url($"/chats/{chatId}/members/me"));

        AdminResponse IMaxBotClient.GetChatAdmins(long chatId) => Send<AdminResponse>(HttpMethod.Get, Url($"/chats/{chatId}/members/admins"));

        /// <summary>
        /// A single admin is wrapped in an array: {"admins":[{"user_id":5,"permissions":[...]}]}.
        /// </summary>
        ResponseBase IMaxBotClient.AddChatAdmin(long chatId, long userId, List<string> permissions) =>
            Send<ResponseBase>(HttpMethod.Post, Url($"/chats/{chatId}/members/admins"),
                new { admins = new[] { new { user_id = userId, permissions } } });

        ResponseBase IMaxBotClient.RemoveChatAdmin(long chatId, long userId) =>
            Send<ResponseBase>(HttpMethod.Delete, Url($"/chats/{chatId}/members/admins/{userId}"));

        ChatMembersResponse IMaxBotClient.GetChatMembers(long chatId, List<long>? userIds, int count, long? marker)
        {
            var url = Url($"/chats/{chatId}/members").AddQuery("count", count.ToString());
            // Ids are joined by commas, so [1,2,3] becomes "1,2,3".
            if (userIds != null)
                url = url.AddQuery("user_ids", string.Join(",", userIds));
            if (marker != null)
                url = url.AddQuery("marker", marker.ToString());
            return Send<ChatMembersResponse>(HttpMethod.Get, url);
        }

        AddMembersResponse IMaxBotClient.AddChatMember(long chatId, List<long> userIds) =>
            Send<AddMembersResponse>(HttpMethod.Post, Url($"/chats/{chatId}/members"), new { user_ids = userIds });

        /// <summary>
        /// Block is written as lowercase text because bool.ToString would give "True".
        /// </summary>
        ResponseBase IMaxBotClient.RemoveChatMembers(long chatId, long userId, bool block) =>
            Send<ResponseBase>(HttpMethod.Delete, Url($"/chats/{chatId}/members")
                .AddQuery("user_id", userId.ToString()).AddQuery("block", block ? "true" : "false"));

        /// <summary>
        /// Asks for an upload url, sends the file there as the multipart field "data" (up to
        /// maxRetries tries) and reads the reply into an UploadResult.
        /// </summary>
        string IMaxBotClient.SimpleUploadFile(string filePath, UploadFileType fileType, int maxRetries)
        {
            // The type query is the enum member's name in lower case. The token from this reply is
            // kept as a fallback for GetEffectiveToken.
            var upload = Send<JObject>(HttpMethod.Post, Url("/uploads").AddQuery("type", fileType.ToString().ToLowerInvariant()));
            var preUploadToken = upload["token"]?.ToString();
            // The bytes are read once and reused on every attempt. The multipart content is
            // rebuilt each time.
            var bytes = File.ReadAllBytes(filePath);
            string text = null;
            // Loops until a reply text arrives. The filter swallows a failure only while attempt <
            // maxRetries. With maxRetries 3, failures on attempts 1 and 2 are retried at once and
            // a failure on attempt 3 propagates. With maxRetries 1 or less, the first failure
            // propagates.
            for (var attempt = 1; text == null; attempt++)
            {
                try
                {
                    var content = new MultipartFormDataContent { { new ByteArrayContent(bytes), "data", Path.GetFileName(filePath) } };
                    text = Wait(async () => await EnsureSuccess(await content.Redirect(upload["url"].ToString(), HttpMethod.Post)));
                }
                catch (Exception) when (attempt < maxRetries)
                {
                }
            }

            var result = new UploadResult { FileType = fileType, RawResponse = text };
            // A reply starting with "<" is treated as XML and counts as confirmed only if it
            // contains "<retval>1</retval>". Any other reply is parsed as JSON for a token and
            // photos.
            if (text.TrimStart().StartsWith("<"))
            {
                result.XmlUploadConfirmed = text.Contains("<retval>1</retval>");
            }
            else
            {
                var reply = JObject.Parse(text);
                result.Token = reply["token"]?.ToString();
                result.Photos = reply["photos"]?.ToObject<Dictionary<string, PhotoUploadInfo>>();
            }
            // The exception carries status 0 because this check is local, plus the raw reply.
            if (!result.IsSuccess())
                throw new MaxBotApiException("The upload was not confirmed", 0, text);
            return result.GetEffectiveToken(preUploadToken);
        }

        MessagesResponse IMaxBotClient.GetMessagesByIds(string messageIds) =>
            Send<MessagesResponse>(HttpMethod.Get, Url("/messages").AddQuery("message_ids", messageIds));

        MessagesResponse IMaxBotClient.GetMessagesByPeriod(long chatId, DateTime? start, DateTime? end, int count)
        {
            var url = Url("/messages").AddQuery("chat_id", chatId.ToString()).AddQuery("count", count.ToString());
            if (start != null)
                url = url.AddQuery("from", new DateTimeOffset(start.Value).ToUnixTimeMilliseconds().ToString());
            if (end != null)
                url = url.AddQuery("to", new DateTimeOffset(end.Value).ToUnixTimeMilliseconds().ToString());
            return Send<MessagesResponse>(HttpMethod.Get, url);
        }

        MessageOneResponse IMaxBotClient.SendMessageToUser(long userId, NewMessageBody body) =>
            Send<MessageOneResponse>(HttpMethod.Post, Url("/messages").AddQuery("user_id", userId.ToString()), body);

        MessageOneResponse IMaxBotClient.SendMessageToChat(long chatId, NewMessageBody body) =>
            Send<MessageOneResponse>(HttpMethod.Post, Url("/messages").AddQuery("chat_id", chatId.ToString()), body);

        /// <summary>
        /// A non-null text replaces the body's text; with no body only the text is changed.
        /// </summary>
        ResponseBase IMaxBotClient.EditMessage(string messageId, string? text, NewMessageBody? body)
        {
            // When the caller passes a body and a non-null text, the caller's body object is
            // changed in place.
            body ??= new NewMessageBody();
            if (text != null)
                body.Text = text;
            return Send<ResponseBase>(HttpMethod.Put, Url("/messages").AddQuery("message_id", messageId), body);
        }

        ResponseBase IMaxBotClient.DeleteMessage(string messageId) =>
            Send<ResponseBase>(HttpMethod.Delete, Url("/messages").AddQuery("message_id", messageId));

        /// <summary>
        /// Escaping keeps a token with reserved characters inside one path segment.
        /// </summary>
        VideoInfo IMaxBotClient.GetVideoInfo(string videoToken) =>
            Send<VideoInfo>(HttpMethod.Get, Url($"/videos/{Uri.EscapeDataString(videoToken)}"));

        ResponseBase IMaxBotClient.SendInlineButtonsAnswer(string callbackId, NewMessageBody? message, string? notification)
        {
            var request = new InlineButtonsRequest { Message = message, Notification = notification };
            // Rejected locally, before any request is made.
            if (!request.IsValid())
                throw new ArgumentException("The answer needs a message or a notification");
            return Send<ResponseBase>(HttpMethod.Post, Url("/answers").AddQuery("callback_id", callbackId), request);
        }

        /// <summary>
        /// Long poll of GET /updates for new and pressed-button messages; the request may last the
        /// poll's timeout plus the client's own.
        /// </summary>
        UpdatesResponse IMaxBotClient.WaitForMessage(int timeoutSeconds, long? marker, int count, bool isOnlyDialogs)
        {
            // Limit and timeout are always sent; marker is sent only when it is non-null.
            var url = Url("/updates").AddQuery("limit", count.ToString()).AddQuery("timeout", timeoutSeconds.ToString());
            if (marker != null)
                url = url.AddQuery("marker", marker.ToString());
            // Only new messages and button presses are requested, so other update kinds never
            // arrive here.
            url = url.AddQuery("types", "message_created,message_callback");
            // The client's timeout is the poll time plus _timeout, for example 30 + 30 = 60 s.
            // Otherwise HttpClient could cancel a poll the server holds open for the full timeout.
            using (var client = CreateClient(timeoutSeconds + _timeout))
            {
                var response = Send<UpdatesResponse>(HttpMethod.Get, url, null, client);
                // Filtering happens after the reply arrives and leaves the marker untouched.
                // Updates with no Message or Recipient, or with another chat type, are dropped and
                // not fetched again.
                if (isOnlyDialogs)
                    response.Updates = response.Updates.Where(u => u?.Message?.Recipient?.ChatType == "dialog").ToList();
                return response;
            }
        }

        /// <summary>
        /// Saves every attachment of the first update into the folder at path, or the first one
        /// at path when it is not a folder.
        /// </summary>
        string IMaxBotClient.DownloadAttachments(string path, UpdatesResponse response, int timeout)
        {
            // This also decides whether every attachment is saved or only the first.
            var isFolder = Directory.Exists(path);
            var paths = new List<string>();
            using (var client = CreateClient(timeout, false))
            {
                foreach (var attachment in response.Attachments)
                {
                    // Only these payload kinds give a URL. Other attachments, such as locations,
                    // and null URLs are skipped.
                    var url = attachment switch
                    {
                        ImageAttachment image => image.Payload?.Url,
                        VideoAttachment video => video.Payload?.Url,
                        AudioAttachment audio => audio.Payload?.Url,
                        FileAttachment file => file.Payload?.Url,
                        StickerAttachment sticker => sticker.Payload?.Url,
                        ShareAttachment share => share.Payload?.Url,
                        _ => null
                    };
                    if (url == null)
                        continue;
                    var target = path;
                    if (isFolder)
                        target = Path.Combine(path, (attachment as FileAttachment)?.Filename ?? Uri.UnescapeDataString(new Uri(url).Segments.Last()));
                    var bytes = Wait(async () =>
                    {
                        var answer = await client.Redirect(url, HttpMethod.Get);
                        // A failed download throws through EnsureSuccess and ends the method.
                        // Files already written stay on disk.
                        if (!answer.IsSuccessStatusCode)
                            await EnsureSuccess(answer);
                        return await answer.Content.ReadAsByteArrayAsync();
                    });
                    File.WriteAllBytes(target, bytes);
                    paths.Add(target);
                    // When the path is not a folder, the first saved attachment ends the loop.
                    if (!isFolder)
                        break;
                }
            }
            // Paths are joined by '|'. The result is an empty string when nothing was saved.
            return string.Join("|", paths);
        }
    }
}
