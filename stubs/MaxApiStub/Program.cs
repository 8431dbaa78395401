// MaxApiStub: a stand-in for the MAX Bot API server, which can't be reached from here. It is not
// MAX: a small ASP.NET Core program that keeps the bot, users, chats, messages, uploads and updates
// in memory, seeded from seed.json beside it, and serves only the endpoints that MaxBotClient calls.
// Under /_user it has two endpoints of its own that play the people of the MAX app: a user sends a
// message (optionally with a file) and a user presses a callback button; each queues the update
// that MAX would send. Uploaded files are kept and served under /_files for downloads.
using System.Text.Json.Nodes;

// Builds the in-memory server from seed.json and runs it until shutdown. Most handlers lock the
// one shared State while they read or change it, so chats, messages, uploads and queued updates
// change one request at a time. The /updates long poll drops that lock while it waits and wakes
// when Queue completes and replaces the Changed task. Handlers throw StubError, and the first
// middleware turns it into a {code, message} reply with its status; that middleware also records
// the base url for file links and rejects requests outside /_ whose Authorization header differs
// from the seeded token.
var app = MaxApiStub.Create(args);
app.Run();

/// <summary>A MAX-style error, answered as {code, message} with its status.</summary>
public class StubError(int status, string code, string message) : Exception(message)
{
    public int Status { get; } = status;
    public string Code { get; } = code;
}

public static class MaxApiStub
{
    static readonly string[] Actions = { "typing_on", "sending_photo", "sending_video", "sending_audio", "sending_file", "mark_seen" };
    static readonly string[] Permissions = { "read_all_messages", "add_remove_members", "add_admins", "change_chat_info", "pin_message", "write", "can_call", "edit_link", "edit", "delete" };
    static readonly string[] UploadTypes = { "image", "video", "audio", "file" };

    class Chat
    {
        public long Id, OwnerId;
        public long? DialogUser;
        public string Type, Title, Description, Status = "active", PinnedMid;
        public List<long> Members = new();
        public Dictionary<long, JsonArray> Admins = new();
        public HashSet<long> Blocked = new();
    }

    class Upload
    {
        public long Id;
        public string Type, Token, FileName;
        public byte[] Data;
    }

    class State
    {
        public string Token, BaseUrl;
        public JsonObject Bot;
        public long BotId, Seq, UpdateSeq;
        public Dictionary<long, JsonObject> Users = new();
        public SortedDictionary<long, Chat> Chats = new();
        public List<JsonObject> Messages = new();
        public Dictionary<long, Upload> Uploads = new();
        public Dictionary<string, Upload> Tokens = new();
        public Dictionary<string, string> Callbacks = new();
        public List<(long Id, JsonObject Update)> Updates = new();
        public TaskCompletionSource Changed = new(TaskCreationOptions.RunContinuationsAsynchronously);
    }

    /// <summary>Builds the server; args as for any ASP.NET Core program (--urls http://127.0.0.1:PORT).</summary>
    public static WebApplication Create(string[] args)
    {
        var builder = WebApplication.CreateBuilder(args);
        builder.Logging.AddFilter("Microsoft.AspNetCore", LogLevel.Warning);
        var app = builder.Build();
        var s = Seed(JsonNode.Parse(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "seed.json"))).AsObject());

        app.Use(async (ctx, next) =>
        {
            try
            {
                s.BaseUrl = $"{ctx.Request.Scheme}://{ctx.Request.Host}";
                if (!ctx.Request.Path.Value.StartsWith("/_") && ctx.Request.Headers.Authorization != s.Token)
                    throw new StubError(401, "verify.token", "Invalid access_token");
                await next();
            }
            catch (StubError e)
            {
                ctx.Response.StatusCode = e.Status;
                await ctx.Response.WriteAsJsonAsync(new { code = e.Code, message = e.Message });
            }
        });

        JsonObject Ok() => new() { ["success"] = true };
        StubError BadRequest(string message) => new(400, "proto.payload", message);
        int Range(int? value, int fallback, int min, int max, string name) =>
            (value ?? fallback) is var v && v >= min && v <= max ? v : throw BadRequest($"{name} must be between {min} and {max}");
        JsonObject UserJson(long id) => s.Users.TryGetValue(id, out var u) ? (JsonObject)u.DeepClone() : throw new StubError(404, "not.found", $"User {id} not found");
        Chat FindChat(long id) => s.Chats.TryGetValue(id, out var c) ? c : throw new StubError(404, "not.found", $"Chat {id} not found");
        Chat BotChat(long id) => FindChat(id) is var c && c.Members.Contains(s.BotId) ? c : throw new StubError(403, "chat.denied", $"The bot is not a member of chat {id}");
        JsonObject FindMessage(string mid) => s.Messages.FirstOrDefault(m => (string)m["body"]["mid"] == mid) ?? throw new StubError(404, "not.found", $"Message {mid} not found");
        long ChatOf(JsonObject message) => (long)message["recipient"]["chat_id"];
        string InChat(Chat c, string mid) => ChatOf(FindMessage(mid)) == c.Id ? mid : throw BadRequest($"Message {mid} is not in chat {c.Id}");
        long Now() => DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();

        JsonObject ChatJson(Chat c) => new()
        {
            ["chat_id"] = c.Id, ["type"] = c.Type, ["status"] = c.Status, ["title"] = c.Title, ["owner_id"] = c.OwnerId,
            ["participants_count"] = c.Members.Count, ["description"] = c.Description, ["is_public"] = false
        };

        JsonObject MemberJson(Chat c, long id)
        {
            var member = UserJson(id);
            member["is_owner"] = c.OwnerId == id;
            member["is_admin"] = c.OwnerId == id || c.Admins.ContainsKey(id);
            member["permissions"] = c.Admins.TryGetValue(id, out var perms) ? perms.DeepClone() : null;
            return member;
        }

        JsonObject Members(IEnumerable<JsonObject> members, long? marker) => new() { ["members"] = new JsonArray(members.ToArray()), ["marker"] = marker };

        Chat Dialog(long userId)
        {
            var dialog = s.Chats.Values.FirstOrDefault(c => c.DialogUser == userId);
            if (dialog == null)
            {
                UserJson(userId);
                dialog = new Chat { Id = s.Chats.Keys.Max() + 1, Type = "dialog", OwnerId = userId, DialogUser = userId, Members = { s.BotId, userId } };
                s.Chats[dialog.Id] = dialog;
            }
            return dialog;
        }

        string FileUrl(Upload up) => $"{s.BaseUrl}/_files/{up.Token}/{Uri.EscapeDataString(up.FileName)}";

        Upload Register(Upload up)
        {
            up.Token = Convert.ToBase64String(Guid.NewGuid().ToByteArray()).TrimEnd('=').Replace('/', '_').Replace('+', '-');
            s.Tokens[up.Token] = up;
            return up;
        }

        // Tokens of uploads become stored attachments with their url; other attachments stay as sent.
        JsonArray Resolve(JsonArray attachments)
        {
            if (attachments == null) return null;
            var result = new JsonArray();
            foreach (var item in attachments)
            {
                var a = item.DeepClone().AsObject();
                var payload = a["payload"] as JsonObject;
                var token = (string)payload?["token"] ?? (string)(payload?["photos"] as JsonObject)?.FirstOrDefault().Value?["token"];
                if (token != null && UploadTypes.Contains((string)a["type"]))
                {
                    if (!s.Tokens.TryGetValue(token, out var up) || up.Data == null)
                        throw new StubError(400, "attachment.not.ready", $"Attachment {token} is not uploaded");
                    a["payload"] = new JsonObject { ["token"] = token, ["url"] = FileUrl(up) };
                    if (up.Type == "image") a["payload"]["photo_id"] = up.Id;
                    if (up.Type == "file") { a["filename"] = up.FileName; a["size"] = up.Data.Length; }
                }
                result.Add(a);
            }
            return result;
        }

        JsonObject Store(long senderId, Chat c, JsonObject body)
        {
            var text = (string)body["text"];
            if (text?.Length > 4000) throw BadRequest("text must be at most 4000 characters");
            s.Seq++;
            var message = new JsonObject
            {
                ["sender"] = UserJson(senderId),
                ["recipient"] = new JsonObject
                {
                    ["chat_id"] = c.Id, ["chat_type"] = c.Type,
                    ["user_id"] = c.DialogUser == null ? null : senderId == s.BotId ? c.DialogUser : s.BotId
                },
                ["timestamp"] = Now(),
                ["body"] = new JsonObject { ["mid"] = $"mid.{s.Seq}", ["seq"] = s.Seq, ["text"] = text, ["attachments"] = Resolve(body["attachments"] as JsonArray) }
            };
            Link(message, body);
            s.Messages.Add(message);
            return message;
        }

        // A reply or forward: the linked message must exist, and its body is carried along.
        void Link(JsonObject message, JsonObject body)
        {
            if (body["link"] is not JsonObject link) return;
            var linked = FindMessage((string)link["mid"]);
            message["link"] = new JsonObject
            {
                ["type"] = (string)link["type"], ["sender"] = linked["sender"].DeepClone(),
                ["chat_id"] = ChatOf(linked), ["message"] = linked["body"].DeepClone()
            };
        }

        void Edit(JsonObject message, JsonObject body)
        {
            Link(message, body);
            if (body["text"] != null) message["body"]["text"] = (string)body["text"];
            if (body["attachments"] is JsonArray attachments) message["body"]["attachments"] = Resolve(attachments);
        }

        void Queue(JsonObject update)
        {
            s.Updates.Add((++s.UpdateSeq, update));
            var changed = s.Changed;
            s.Changed = new(TaskCreationOptions.RunContinuationsAsynchronously);
            changed.TrySetResult();
        }

        app.MapGet("/me", () => s.Bot);

        app.MapGet("/chats", (int? count, long? marker) =>
        {
            lock (s)
            {
                var n = Range(count, 50, 1, 100, "count");
                var page = s.Chats.Values.Where(c => c.Members.Contains(s.BotId) && (marker == null || c.Id >= marker)).Take(n + 1).ToList();
                return new JsonObject { ["chats"] = new JsonArray(page.Take(n).Select(ChatJson).ToArray()), ["marker"] = page.Count > n ? page[n].Id : null };
            }
        });

        app.MapGet("/chats/{chatId:long}", (long chatId) => { lock (s) return ChatJson(FindChat(chatId)); });

        app.MapPatch("/chats/{chatId:long}", (long chatId, JsonObject body) =>
        {
            lock (s)
            {
                var c = BotChat(chatId);
                if (body["title"] is JsonNode title)
                    c.Title = ((string)title).Length is > 0 and <= 200 ? (string)title : throw BadRequest("title must be 1 to 200 characters");
                if (body["pin"] is JsonNode pin)
                    c.PinnedMid = InChat(c, (string)pin);
                return ChatJson(c);
            }
        });

        app.MapDelete("/chats/{chatId:long}", (long chatId) =>
        {
            lock (s)
            {
                BotChat(chatId);
                s.Chats.Remove(chatId);
                s.Messages.RemoveAll(m => ChatOf(m) == chatId);
                return Ok();
            }
        });

        app.MapPost("/chats/{chatId:long}/actions", (long chatId, JsonObject body) =>
        {
            lock (s)
            {
                BotChat(chatId);
                var action = (string)body["action"];
                // MAX shows the action to the chat's users; this stub only checks that the bot is
                // in the chat and that the action name is known, then answers success.
                return Actions.Contains(action) ? Ok() : throw BadRequest($"Unknown action: {action}");
            }
        });

        app.MapGet("/chats/{chatId:long}/pin", (long chatId) =>
        {
            lock (s)
            {
                var c = BotChat(chatId);
                return new JsonObject { ["message"] = c.PinnedMid == null ? null : FindMessage(c.PinnedMid).DeepClone() };
            }
        });

        app.MapPut("/chats/{chatId:long}/pin", (long chatId, JsonObject body) =>
        {
            lock (s)
            {
                var c = BotChat(chatId);
                c.PinnedMid = InChat(c, (string)body["message_id"]);
                return Ok();
            }
        });

        app.MapDelete("/chats/{chatId:long}/pin", (long chatId) =>
        {
            lock (s)
            {
                var c = BotChat(chatId);
                c.PinnedMid = c.PinnedMid != null ? null : throw new StubError(404, "not.found", $"Chat {chatId} has no pinned message");
                return Ok();
            }
        });

        app.MapGet("/chats/{chatId:long}/members/me", (long chatId) => { lock (s) return MemberJson(BotChat(chatId), s.BotId); });

        app.MapDelete("/chats/{chatId:long}/members/me", (long chatId) =>
        {
            lock (s)
            {
                var c = BotChat(chatId);
                c.Members.Remove(s.BotId);
                c.Admins.Remove(s.BotId);
                c.Status = "left";
                return Ok();
            }
        });

        app.MapGet("/chats/{chatId:long}/members/admins", (long chatId) =>
        {
            lock (s)
            {
                var c = BotChat(chatId);
                return Members(c.Members.Where(id => id == c.OwnerId || c.Admins.ContainsKey(id)).Select(id => MemberJson(c, id)), null);
            }
        });

        app.MapPost("/chats/{chatId:long}/members/admins", (long chatId, JsonObject body) =>
        {
            lock (s)
            {
                var c = BotChat(chatId);
                var admins = body["admins"] as JsonArray ?? throw BadRequest("admins is required");
                foreach (var admin in admins)
                {
                    var userId = (long)admin["user_id"];
                    var perms = admin["permissions"] as JsonArray ?? throw BadRequest("permissions is required");
                    if (!c.Members.Contains(userId)) throw BadRequest($"User {userId} is not a member of chat {chatId}");
                    if (perms.FirstOrDefault(p => !Permissions.Contains((string)p)) is JsonNode bad) throw BadRequest($"Unknown permission: {bad}");
                    c.Admins[userId] = (JsonArray)perms.DeepClone();
                }
                return Ok();
            }
        });

        app.MapDelete("/chats/{chatId:long}/members/admins/{userId:long}", (long chatId, long userId) =>
        {
            lock (s)
                return BotChat(chatId).Admins.Remove(userId) ? Ok() : throw new StubError(404, "not.found", $"User {userId} is not an admin of chat {chatId}");
        });

        app.MapGet("/chats/{chatId:long}/members", (long chatId, string user_ids, long? marker, int? count) =>
        {
            lock (s)
            {
                var c = BotChat(chatId);
                if (user_ids != null)
                {
                    var wanted = user_ids.Split(',').Select(id => long.TryParse(id, out var v) ? v : throw BadRequest($"Invalid user id: {id}"));
                    return Members(c.Members.Where(wanted.Contains).Select(id => MemberJson(c, id)), null);
                }
                var n = Range(count, 20, 1, 100, "count");
                var page = c.Members.Where(id => marker == null || id >= marker).Order().Take(n + 1).ToList();
                return Members(page.Take(n).Select(id => MemberJson(c, id)), page.Count > n ? page[n] : null);
            }
        });

        app.MapPost("/chats/{chatId:long}/members", (long chatId, JsonObject body) =>
        {
            lock (s)
            {
                var c = BotChat(chatId);
                var ids = (body["user_ids"] as JsonArray ?? throw BadRequest("user_ids is required")).Select(id => (long)id).ToList();
                if (ids.Count > 100) throw BadRequest("At most 100 users can be added at once");
                var notFound = ids.Where(id => !s.Users.ContainsKey(id)).ToList();
                var blocked = ids.Where(c.Blocked.Contains).ToList();
                c.Members.AddRange(ids.Except(notFound).Except(blocked).Except(c.Members).Distinct());
                var result = Ok();
                if (notFound.Count + blocked.Count == 0) return result;
                var details = new JsonArray();
                if (notFound.Count > 0) details.Add(new JsonObject { ["error_code"] = "add.participant.not.found", ["user_ids"] = new JsonArray(notFound.Select(id => (JsonNode)id).ToArray()) });
                if (blocked.Count > 0) details.Add(new JsonObject { ["error_code"] = "add.participant.privacy", ["user_ids"] = new JsonArray(blocked.Select(id => (JsonNode)id).ToArray()) });
                result["success"] = false;
                result["message"] = "Some users were not added";
                result["failed_user_ids"] = new JsonArray(notFound.Concat(blocked).Select(id => (JsonNode)id).ToArray());
                result["failed_user_details"] = details;
                return result;
            }
        });

        app.MapDelete("/chats/{chatId:long}/members", (long chatId, long user_id, bool? block) =>
        {
            lock (s)
            {
                var c = BotChat(chatId);
                if (!c.Members.Remove(user_id)) throw new StubError(404, "not.found", $"User {user_id} is not a member of chat {chatId}");
                c.Admins.Remove(user_id);
                if (block == true) c.Blocked.Add(user_id);
                return Ok();
            }
        });

        app.MapGet("/messages", (long? chat_id, string message_ids, long? from, long? to, int? count) =>
        {
            lock (s)
            {
                var n = Range(count, 50, 1, 100, "count");
                IEnumerable<JsonObject> found;
                if (message_ids?.Split(',') is string[] mids)
                    found = s.Messages.Where(m => mids.Contains((string)m["body"]["mid"]));
                else if (chat_id != null && BotChat(chat_id.Value) is var c)
                    found = s.Messages.Where(m => ChatOf(m) == c.Id
                        && (from == null || (long)m["timestamp"] >= from) && (to == null || (long)m["timestamp"] <= to));
                else
                    throw BadRequest("chat_id or message_ids is required");
                return new JsonObject { ["messages"] = new JsonArray(found.Reverse().Take(n).Select(m => m.DeepClone()).ToArray()) };
            }
        });

        app.MapPost("/messages", (long? user_id, long? chat_id, JsonObject body) =>
        {
            lock (s)
            {
                var c = user_id != null ? Dialog(user_id.Value) : chat_id != null ? BotChat(chat_id.Value) : throw BadRequest("user_id or chat_id is required");
                return new JsonObject { ["message"] = Store(s.BotId, c, body).DeepClone() };
            }
        });

        app.MapPut("/messages", (string message_id, JsonObject body) =>
        {
            lock (s)
            {
                var message = FindMessage(message_id);
                if ((long)message["sender"]["user_id"] != s.BotId) throw new StubError(403, "access.denied", "The bot can edit only its own messages");
                Edit(message, body);
                return Ok();
            }
        });

        app.MapDelete("/messages", (string message_id) =>
        {
            lock (s)
            {
                s.Messages.Remove(FindMessage(message_id));
                foreach (var c in s.Chats.Values.Where(c => c.PinnedMid == message_id)) c.PinnedMid = null;
                return Ok();
            }
        });

        app.MapGet("/videos/{token}", (string token) =>
        {
            lock (s)
            {
                if (!s.Tokens.TryGetValue(token, out var up) || up.Type != "video" || up.Data == null)
                    throw new StubError(404, "not.found", $"Video {token} not found");
                // Only an mp4_720 url is given, pointing at the stored bytes; unlike MAX, no
                // thumbnail, width, height or duration comes back, so a VideoInfo read from this
                // reply keeps null and zeros for them.
                return new JsonObject { ["token"] = token, ["urls"] = new JsonObject { ["mp4_720"] = FileUrl(up) } };
            }
        });

        app.MapPost("/answers", (string callback_id, JsonObject body) =>
        {
            lock (s)
            {
                if (body["message"] == null && string.IsNullOrEmpty((string)body["notification"]))
                    throw BadRequest("message or notification is required");
                if (callback_id == null || !s.Callbacks.Remove(callback_id, out var mid))
                    throw new StubError(404, "not.found", $"Callback {callback_id} not found or already answered");
                if (body["message"] is JsonObject message) Edit(FindMessage(mid), message);
                // MAX shows the notification to the user who pressed the button; this stub only
                // writes it to the server log.
                if (body["notification"] != null) app.Logger.LogInformation("Notification for callback {Id}: {Text}", callback_id, (string)body["notification"]);
                return Ok();
            }
        });

        // Long poll: a marker acknowledges the updates up to it; waits up to timeout seconds for one.
        app.MapGet("/updates", async (int? limit, int? timeout, long? marker, string types) =>
        {
            var n = Range(limit, 100, 1, 1000, "limit");
            var deadline = DateTime.UtcNow.AddSeconds(Range(timeout, 30, 0, 90, "timeout"));
            var kinds = types?.Split(',', StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries);
            while (true)
            {
                Task changed;
                lock (s)
                {
                    if (marker != null) s.Updates.RemoveAll(u => u.Id <= marker);
                    var found = s.Updates.Where(u => kinds == null || kinds.Contains((string)u.Update["update_type"])).Take(n).ToList();
                    if (found.Count > 0 || DateTime.UtcNow >= deadline)
                        return new JsonObject
                        {
                            ["updates"] = new JsonArray(found.Select(u => u.Update.DeepClone()).ToArray()),
                            ["marker"] = found.Count > 0 ? found[^1].Id : marker ?? s.UpdateSeq
                        };
                    changed = s.Changed.Task;
                }
                await Task.WhenAny(changed, Task.Delay(deadline - DateTime.UtcNow));
            }
        });

        app.MapPost("/uploads", (string type) =>
        {
            lock (s)
            {
                if (!UploadTypes.Contains(type)) throw BadRequest($"Unknown upload type: {type}");
                var up = new Upload { Id = s.Uploads.Count + 1, Type = type };
                s.Uploads[up.Id] = up;
                var result = new JsonObject { ["url"] = $"{s.BaseUrl}/_upload/{up.Id}" };
                if (type is "video" or "audio") result["token"] = Register(up).Token;
                return result;
            }
        });

        // The upload url: the file comes as the multipart field "data".
        app.MapPost("/_upload/{id:long}", async (long id, HttpRequest request) =>
        {
            var file = (await request.ReadFormAsync()).Files["data"] ?? throw BadRequest("The multipart field data is required");
            using var stream = new MemoryStream();
            await file.CopyToAsync(stream);
            lock (s)
            {
                if (!s.Uploads.TryGetValue(id, out var up) || up.Data != null) throw new StubError(404, "not.found", $"Upload {id} not found");
                up.Data = stream.ToArray();
                up.FileName = file.FileName;
                if (up.Type is "video" or "audio") return Results.Text("<retval>1</retval>", "application/xml");
                var token = Register(up).Token;
                return up.Type == "image"
                    ? Results.Json(new JsonObject { ["photos"] = new JsonObject { [$"photo{id}"] = new JsonObject { ["token"] = token } } })
                    : Results.Json(new JsonObject { ["token"] = token });
            }
        });

        app.MapGet("/_files/{token}/{name}", (string token) =>
        {
            lock (s)
                return s.Tokens.TryGetValue(token, out var up) && up.Data != null
                    ? Results.Bytes(up.Data, "application/octet-stream")
                    : throw new StubError(404, "not.found", $"File {token} not found");
        });

        // A user sends a message: form fields text, chat_id (none: the bot's dialog), file and its type.
        app.MapPost("/_user/{userId:long}/messages", async (long userId, HttpRequest request) =>
        {
            var form = await request.ReadFormAsync();
            var files = new List<(string Name, byte[] Data)>();
            foreach (var file in form.Files)
            {
                using var stream = new MemoryStream();
                await file.CopyToAsync(stream);
                files.Add((file.FileName, stream.ToArray()));
            }
            lock (s)
            {
                var c = long.TryParse(form["chat_id"], out var chatId) ? FindChat(chatId) : Dialog(userId);
                if (userId == s.BotId || !c.Members.Contains(userId)) throw new StubError(403, "chat.denied", $"User {userId} is not a member of chat {c.Id}");
                var type = form["type"].FirstOrDefault() ?? "file";
                if (!UploadTypes.Contains(type)) throw BadRequest($"Unknown file type: {type}");
                var attachments = new JsonArray();
                foreach (var (name, data) in files)
                {
                    var up = Register(new Upload { Id = s.Uploads.Count + 1, Type = type, FileName = name, Data = data });
                    s.Uploads[up.Id] = up;
                    attachments.Add(new JsonObject { ["type"] = type, ["payload"] = new JsonObject { ["token"] = up.Token } });
                }
                var body = new JsonObject { ["text"] = form["text"].FirstOrDefault(), ["attachments"] = attachments.Count > 0 ? attachments : null };
                var message = Store(userId, c, body);
                Queue(new JsonObject { ["update_type"] = "message_created", ["timestamp"] = Now(), ["message"] = message.DeepClone(), ["user_locale"] = "ru" });
                return message.DeepClone();
            }
        });

        // A user presses the callback button of a message (the first one, or the one with that payload).
        app.MapPost("/_user/{userId:long}/press", (long userId, string message_id, string payload) =>
        {
            lock (s)
            {
                var message = FindMessage(message_id);
                if (!FindChat(ChatOf(message)).Members.Contains(userId)) throw new StubError(403, "chat.denied", $"User {userId} can't see message {message_id}");
                var button = (message["body"]["attachments"] as JsonArray ?? new JsonArray())
                    .Where(a => (string)a["type"] == "inline_keyboard")
                    .SelectMany(a => a["payload"]["buttons"].AsArray().SelectMany(row => row.AsArray()))
                    .FirstOrDefault(b => (string)b["type"] == "callback" && (payload == null || (string)b["payload"] == payload))
                    ?? throw BadRequest($"Message {message_id} has no such callback button");
                var callbackId = $"cb.{++s.Seq}";
                s.Callbacks[callbackId] = message_id;
                Queue(new JsonObject
                {
                    ["update_type"] = "message_callback", ["timestamp"] = Now(), ["message"] = message.DeepClone(), ["user_locale"] = "ru",
                    ["callback"] = new JsonObject { ["timestamp"] = Now(), ["callback_id"] = callbackId, ["payload"] = (string)button["payload"], ["user"] = UserJson(userId) }
                });
                return new JsonObject { ["callback_id"] = callbackId };
            }
        });

        return app;
    }

    static State Seed(JsonObject seed)
    {
        var s = new State { Token = (string)seed["token"], Bot = seed["bot"].AsObject(), BotId = (long)seed["bot"]["user_id"] };
        var botUser = (JsonObject)s.Bot.DeepClone();
        botUser.Remove("commands");
        s.Users[s.BotId] = botUser;
        foreach (var user in seed["users"].AsArray()) s.Users[(long)user["user_id"]] = user.AsObject();
        foreach (var chat in seed["chats"].AsArray())
        {
            var c = new Chat
            {
                Id = (long)chat["chat_id"], Type = (string)chat["type"], Title = (string)chat["title"],
                Description = (string)chat["description"], OwnerId = (long)chat["owner_id"],
                Members = chat["members"].AsArray().Select(id => (long)id).ToList()
            };
            foreach (var (id, perms) in chat["admins"].AsObject()) c.Admins[long.Parse(id)] = (JsonArray)perms.DeepClone();
            s.Chats[c.Id] = c;
        }
        return s;
    }
}
