/*
 * Hosts MaxApiStub on a loopback port chosen at start, hands tests messengers pointed at it, and
 * plays the user side by posting messages and button presses to its /_user routes. Test
 * parallelization is turned off for the whole assembly, since WriteProxyIni changes the
 * process-wide XDG_CONFIG_HOME. Each instance owns its app and HttpClient and disposes both.
 */
using System.Net.Http.Headers;
using System.Text.Json.Nodes;
using MaxBotApi.Clients;
using Microsoft.AspNetCore.Builder;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace MaxBotApi.Tests
{
    /// <summary>
    /// Starts the stand-in MAX server on a free loopback port, fresh for each test, and plays its user side.
    /// </summary>
    public sealed class StubServer : IAsyncDisposable
    {
        public const string Token = "stub-token";
        readonly WebApplication _app;
        /// <summary>
        /// This client serves only the user-side posts. Messengers make their own calls.
        /// </summary>
        readonly HttpClient _http = new HttpClient();
        public string Url { get; }

        StubServer(WebApplication app)
        {
            _app = app;
            // Port 0 lets the OS choose, and once the app has started Urls holds the bound address
            // with the real port, which is why StartAsync builds this object only after starting.
            Url = app.Urls.First();
        }

        public static async Task<StubServer> StartAsync()
        {
            var app = MaxApiStub.Create(new[] { "--urls", "http://127.0.0.1:0" });
            await app.StartAsync();
            return new StubServer(app);
        }

        /// <summary>
        /// Each call returns a new client. The default token is the one the server accepts, as the
        /// first job shows.
        /// </summary>
        public MaxBotMessenger Messenger(string token = Token) => new MaxBotMessenger(token, 10) { BaseUrl = Url };

        /// <summary>A user sends a message, with the given files, to the bot's dialog or to a chat.</summary>
        public JsonNode UserSends(long userId, string text, string? chatId = null, string type = "file", params (string Name, string Content)[] files)
        {
            // Text and type go in as form fields, and each file is a part named file carrying its
            // filename.
            var form = new MultipartFormDataContent { { new StringContent(text), "text" }, { new StringContent(type), "type" } };
            // Without a chat id the message goes to the bot's dialog; with one it goes to that
            // chat.
            if (chatId != null) form.Add(new StringContent(chatId), "chat_id");
            foreach (var file in files)
                form.Add(new StringContent(file.Content), "file", file.Name);
            return Post($"/_user/{userId}/messages", form);
        }

        public JsonNode UserPresses(long userId, string messageId) => Post($"/_user/{userId}/press?message_id={messageId}", null);

        JsonNode Post(string path, HttpContent? content)
        {
            // The async calls are blocked on so tests can call this synchronously. A non-success
            // status throws at once instead of returning a body.
            var response = _http.PostAsync(Url + path, content).GetAwaiter().GetResult();
            response.EnsureSuccessStatusCode();
            return JsonNode.Parse(response.Content.ReadAsStringAsync().GetAwaiter().GetResult())!;
        }

        /// <summary>Points ApplicationData at a new temporary folder holding the host's proxy.ini.</summary>
        public static string WriteProxyIni(string text)
        {
            // Each call uses a new temp folder, so ini files from earlier tests are never read.
            var appData = Directory.CreateTempSubdirectory().FullName;
            var setting = Directory.CreateDirectory(Path.Combine(appData, "Sherpa RPA Data", "Setting"));
            File.WriteAllText(Path.Combine(setting.FullName, "proxy.ini"), text);
            // On Unix, .NET resolves ApplicationData from XDG_CONFIG_HOME, so ClassProxy finds
            // this file. Callers must clear the variable afterwards.
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", appData);
            return appData;
        }

        public async ValueTask DisposeAsync()
        {
            // The client is disposed first, and then the app is stopped and disposed.
            _http.Dispose();
            await _app.DisposeAsync();
        }
    }
}
