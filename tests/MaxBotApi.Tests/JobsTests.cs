/*
 * Runs each MaxBotMessenger call end to end against a fresh local server started for every test,
 * and the assertions rely on the chats, users and bot that this server starts with. Ok unwraps an
 * InvokeResult into the expected model, and Fails checks the error path. Send chains through Ok to
 * post plain text and return the new mid, which later calls use to pin, edit, read or delete that
 * message. Tests that write a proxy ini clear XDG_CONFIG_HOME in finally so that later tests find
 * no proxy.
 */
using MaxBotApi.Clients;
using MaxBotApi.Models;
using Xunit;
using static MaxBotApi.Clients.MaxBotMessenger;

namespace MaxBotApi.Tests
{
    /// <summary>
    /// One test a job of the host, through MaxBotMessenger against the stand-in server.
    /// </summary>
    public class JobsTests
    {
        /// <summary>
        /// The error text is passed as the assertion message, so a failing call shows the server's
        /// reason. Assert.IsType requires exactly T, not a subclass, and returns Value already
        /// cast.
        /// </summary>
        static T Ok<T>(InvokeResult result)
        {
            Assert.False(result.IsError, result.Value as string);
            return Assert.IsType<T>(result.Value);
        }

        /// <summary>
        /// Only a substring of the error is matched. The cast assumes that an error's Value is a
        /// string.
        /// </summary>
        static void Fails(InvokeResult result, string message)
        {
            Assert.True(result.IsError);
            Assert.Contains(message, (string)result.Value);
        }

        /// <summary>
        /// Because this goes through Ok, a failed send fails the calling test here instead of
        /// handing back a null mid.
        /// </summary>
        static string Send(MaxBotMessenger bot, string chatId, string text) =>
            Ok<MessageOneResponse>(bot.MaxSendMessageToChat(chatId, new NewMessageBody(text))).Messages.Body.Mid;

        [Fact]
        public async Task Job01_BotInfo()
        {
            // await using disposes the app and its HttpClient when the test ends, which frees the
            // port for the next test.
            await using var stub = await StubServer.StartAsync();
            var info = Ok<BotInfo>(stub.Messenger().MaxGetBotInfo());
            // The tuple comparison checks all three fields in one assertion, matching the bot the
            // server starts with.
            Assert.Equal((100, "echo_bot", "start"), (info.Id, info.Username, info.Commands[0].Name));
            // A messenger built with another token reaches the same server. The call must come
            // back as an error result, not an exception.
            Fails(stub.Messenger("wrong").MaxGetBotInfo(), "Invalid access_token");
        }

        [Fact]
        public async Task Job02_ChatsArePagedByMarker()
        {
            await using var stub = await StubServer.StartAsync();
            var bot = stub.Messenger();
            // A count of 2 returns the first two chats plus a marker. That marker, passed as a
            // string, yields the remaining channel, and the last page carries no marker.
            var first = Ok<ChatsResponse>(bot.MaxGetChats(2));
            Assert.Equal(new long[] { 1001, 1002 }, first.Chats.Select(c => c.ChatId));
            var second = Ok<ChatsResponse>(bot.MaxGetChats(2, first.Marker.ToString()));
            Assert.Equal(("News", "channel"), (second.Chats.Single().Title, second.Chats.Single().Type));
            Assert.Null(second.Marker);
            // A marker that is not a number comes back as an error.
            Assert.True(bot.MaxGetChats(2, "next").IsError);
        }

        [Fact]
        public async Task Job03_ChatById()
        {
            await using var stub = await StubServer.StartAsync();
            var chat = Ok<Chat>(stub.Messenger().MaxGetChatById("1001"));
            Assert.Equal(("Team", 4), (chat.Title, chat.ParticipantsCount));
            // A chat id holding only a space is refused with the empty-id message, so blank ids
            // count as empty.
            Fails(stub.Messenger().MaxGetChatById(" "), "The chatId cannot be empty");
        }

        [Fact]
        public async Task Job04_EditChatRenamesAndPins()
        {
            await using var stub = await StubServer.StartAsync();
            var bot = stub.Messenger();
            // The mid of a fresh message is passed as the pin argument of MaxUpdateChat.
            var mid = Send(bot, "1001", "rules");
            Assert.Equal("Renamed", Ok<Chat>(bot.MaxUpdateChat("1001", "Renamed", mid, false)).Title);
            // The title is read back with a new call, so the rename must be stored and not only
            // echoed in the reply.
            Assert.Equal("Renamed", Ok<Chat>(bot.MaxGetChatById("1001")).Title);
            Assert.Equal(mid, Ok<PinnedMessageResponse>(bot.MaxGetPinnedMessage("1001")).Message.Body.Mid);
        }

        [Fact]
        public async Task Job05_DeletedChatIsGone()
        {
            await using var stub = await StubServer.StartAsync();
            var bot = stub.Messenger();
            // Once the chat is deleted, the same id must read as not found.
            Assert.True(Ok<ResponseBase>(bot.MaxDeleteChat("1002")).Success);
            Fails(bot.MaxGetChatById("1002"), "Chat 1002 not found");
        }

        [Fact]
        public async Task Job06_ChatAction()
        {
            await using var stub = await StubServer.StartAsync();
            Assert.True(Ok<ResponseBase>(stub.Messenger().MaxSendChatAction("1001", "typing_on")).Success);
            // An action outside the known set is refused, and the error names the action.
            Fails(stub.Messenger().MaxSendChatAction("1001", "dancing"), "Unknown action: dancing");
        }

        [Fact]
        public async Task Job07_PinReadUnpin()
        {
            await using var stub = await StubServer.StartAsync();
            var bot = stub.Messenger();
            var mid = Send(bot, "1003", "pin me");
            // Pin, read and unpin are checked in this order on one chat.
            Assert.True(Ok<ResponseBase>(bot.MaxPinMessage("1003", mid)).Success);
            var pinned = Ok<PinnedMessageResponse>(bot.MaxGetPinnedMessage("1003")).Message;
            Assert.Equal(("pin me", 1003L), (pinned.Body.Text, pinned.Recipient.ChatId));
            Assert.True(Ok<ResponseBase>(bot.MaxUnpinMessage("1003")).Success);
            // After an unpin the read still succeeds but carries a null Message, so callers must
            // check for null.
            Assert.Null(Ok<PinnedMessageResponse>(bot.MaxGetPinnedMessage("1003")).Message);
        }

        [Fact]
        public async Task Job08_BotMembershipAndLeaving()
        {
            await using var stub = await StubServer.StartAsync();
            var bot = stub.Messenger();
            var me = Ok<ChatMember>(bot.MaxGetBotMembership("1001"));
            // The bot's own membership record in chat 1001 has its id 100 and admin rights.
            Assert.True(me.Id == 100 && me.IsBot && me.IsAdmin == true);
            // Leaving chat 1002 must both break the membership lookup and drop the chat from the
            // bot's chat list.
            Assert.True(Ok<ResponseBase>(bot.MaxRemoveBotFrom("1002")).Success);
            Fails(bot.MaxGetBotMembership("1002"), "not a member");
            Assert.DoesNotContain(Ok<ChatsResponse>(bot.MaxGetChats()).Chats, c => c.ChatId == 1002);
        }

        [Fact]
        public async Task Job09_Admins()
        {
            await using var stub = await StubServer.StartAsync();
            var bot = stub.Messenger();
            // Permissions go in as one comma-separated string and come back as a list in the same
            // order.
            Assert.True(Ok<ResponseBase>(bot.MaxAddChatAdmin("1001", "203", "write,pin_message")).Success);
            var admin = Ok<AdminResponse>(bot.MaxGetChatAdmins("1001")).Members.Single(m => m.Id == 203);
            Assert.Equal(new[] { "write", "pin_message" }, admin.Permissions);
            Assert.True(Ok<ResponseBase>(bot.MaxRemoveChatAdmin("1001", "203")).Success);
            Assert.DoesNotContain(Ok<AdminResponse>(bot.MaxGetChatAdmins("1001")).Members, m => m.Id == 203);
            // A permission string holding only a space is refused.
            Fails(bot.MaxAddChatAdmin("1001", "203", " "), "Permissions cannot be empty");
        }

        [Fact]
        public async Task Job10_Members()
        {
            await using var stub = await StubServer.StartAsync();
            var bot = stub.Messenger();
            // Of three ids, the unknown 999 is reported in FailedUserIds with an error code
            // instead of failing the whole call.
            var added = Ok<AddMembersResponse>(bot.MaxAddChatMembers("1002", new List<string> { "201", "202", "999" }));
            Assert.Equal(new long[] { 999 }, added.FailedUserIds);
            Assert.Equal("add.participant.not.found", added.FailedUserDetails.Single().ErrorCode);
            // Members can be read by a list of ids or by page. Count 2 from marker 200 returns 201
            // and 202 and hands back 203 as the next marker.
            var some = Ok<ChatMembersResponse>(bot.MaxGetChatMembers("1002", new List<string> { "201", "202" }));
            Assert.Equal(new long[] { 201, 202 }, some.Members.Select(m => m.Id));
            var page = Ok<ChatMembersResponse>(bot.MaxGetChatMembers("1002", null, 2, "200"));
            Assert.Equal(new long[] { 201, 202 }, page.Members.Select(m => m.Id));
            Assert.Equal(203, page.Marker);
            Assert.True(Ok<ResponseBase>(bot.MaxRemoveChatMember("1002", "202", true)).Success);
            // After 202 is removed, adding it again reports that id as failed.
            Assert.Equal(new long[] { 202 }, Ok<AddMembersResponse>(bot.MaxAddChatMembers("1002", new List<string> { "202" })).FailedUserIds);
            // A non-numeric id anywhere in the list makes the whole call an error.
            Assert.True(bot.MaxGetChatMembers("1002", new List<string> { "201", "x" }).IsError);
        }

        [Fact]
        public async Task Job11_UploadGivesTokensToAttach()
        {
            await using var stub = await StubServer.StartAsync();
            var bot = stub.Messenger();
            // The same temp file is uploaded once per type. The tokens keep the order of the type
            // array, so tokens[0] is the image token.
            var path = Path.GetTempFileName();
            File.WriteAllText(path, "content");
            var tokens = new[] { "image", "video", "audio", "file" }.Select(type => Ok<string>(bot.MaxSimpleUploadFile(path, type))).ToList();
            // Each token is attached with the builder method for its kind.
            var body = MaxMessage.Create("media").AddPhoto(tokens[0]).AddVideo(tokens[1]).AddAudio(tokens[2]).AddFile(tokens[3]).Build();
            var stored = Ok<MessageOneResponse>(bot.MaxSendMessageToChat("1001", body)).Messages.Body.Attachments;
            // The file attachment comes back named after the uploaded file. The image and video
            // attachments come back with URLs filled in.
            Assert.Equal(Path.GetFileName(path), Assert.IsType<FileAttachment>(stored[3]).Filename);
            Assert.All(new[] { ((ImageAttachment)stored[0]).Payload.Url, ((VideoAttachment)stored[1]).Payload.Url }, Assert.NotNull);
            // An unsupported type gets an error that lists the accepted ones.
            Fails(bot.MaxSimpleUploadFile(path, "pdf"), "image, video, audio, file");
        }

        [Fact]
        public void Job12_ComposeWritesTheJsonMaxExpects()
        {
            // No server is started, because this test only serializes what the builder composes.
            var bot = new MaxBotMessenger(StubServer.Token, 10);
            // SetLink with a mid turns into a link of type reply, and DisableNotify writes notify
            // as false, as the assertions below check.
            var builder = bot.CreateMessageBuilder("*hi*").SetFormat(TextFormat.Markdown).SetLink("mid.1").DisableNotify();
            // With null for the optional arguments, the image payload holds only the token, as the
            // exact JSON comparison below shows.
            bot.AddPhotoToBuilder(builder, "t1", null, null);
            // AddStickerToBuilder returns the builder, so its result feeds straight into
            // AddLocationToBuilder.
            bot.AddLocationToBuilder(bot.AddStickerToBuilder(builder, "s1"), 55.7, 37.6);
            // The true flag on the geo button starts a new row. The keyboard ends up with callback
            // and link in row one and the geo button alone in row two.
            builder.AddButton(bot.CreateCallbackButton("Yes", "y")).AddButton(bot.CreateLinkButton("Site", "https://a.b"))
                .AddButton(bot.CreateGeoButton("Where"), true);
            // Nulls are dropped while serializing, so the payload comparison sees the token field
            // alone.
            var json = Newtonsoft.Json.Linq.JObject.Parse(Newtonsoft.Json.JsonConvert.SerializeObject(builder.Build(),
                new Newtonsoft.Json.JsonSerializerSettings { NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore }));
            Assert.Equal(("markdown", false, "reply"), ((string)json["format"], (bool)json["notify"], (string)json["link"]["type"]));
            // The buttons become a single inline_keyboard attachment placed after the image,
            // sticker and location.
            Assert.Equal(new[] { "image", "sticker", "location", "inline_keyboard" }, json["attachments"].Select(a => (string)a["type"]));
            Assert.Equal("{\"token\":\"t1\"}", json["attachments"][0]["payload"].ToString(Newtonsoft.Json.Formatting.None));
            Assert.Equal(55.7, (double)json["attachments"][2]["latitude"]);
            var rows = json["attachments"][3]["payload"]["buttons"];
            Assert.Equal(new[] { "callback,link", "request_geo_location" }, rows.Select(r => string.Join(",", r.Select(b => (string)b["type"]))));
        }

        [Fact]
        public async Task Job13_SendToUserAndChat()
        {
            await using var stub = await StubServer.StartAsync();
            var bot = stub.Messenger();
            var toUser = Ok<MessageOneResponse>(bot.MaxSendMessageToUser("201", new NewMessageBody("hello Anna"))).Messages;
            // A send to a user lands in a dialog whose recipient carries that user's id.
            Assert.Equal(("dialog", 201L, "hello Anna"), (toUser.Recipient.ChatType, toUser.Recipient.UserId, toUser.Body.Text));
            // Build wraps the button in an inline keyboard attachment, and the first button of the
            // first row keeps its callback payload.
            var body = MaxMessage.Create("vote").AddButton(new CallbackButton { Text = "Yes", Payload = "y" }).Build();
            var toChat = Ok<MessageOneResponse>(bot.MaxSendMessageToChat("1001", body)).Messages;
            var keyboard = Assert.IsType<InlineKeyboardAttachment>(toChat.Body.Attachments.Single());
            Assert.Equal("y", Assert.IsType<CallbackButton>(keyboard.Payload.Buttons[0][0]).Payload);
            // An empty user id is refused with its own error text.
            Fails(bot.MaxSendMessageToUser("", body), "The User Id cannot be empty");
        }

        [Fact]
        public async Task Job14_ReadMessagesByIdsAndPeriod()
        {
            await using var stub = await StubServer.StartAsync();
            var bot = stub.Messenger();
            // The window opens a second back so that the messages sent right after fall inside it
            // despite clock granularity.
            var start = DateTime.Now.AddSeconds(-1);
            var mids = new[] { Send(bot, "1003", "one"), Send(bot, "1003", "two"), Send(bot, "1001", "other") };
            var byIds = Ok<MessagesResponse>(bot.MaxGetMessagesByIds(mids.Take(2).ToList()));
            // Results come newest first, so ids sent as one then two read back as two, one.
            Assert.Equal(new[] { "two", "one" }, byIds.Messages.Select(m => m.Body.Text));
            // The period read is limited to chat 1003, so the message sent to 1001 is left out.
            var inChat = Ok<MessagesResponse>(bot.MaxGetChatMessages("1003", start, DateTime.Now.AddSeconds(1), 10));
            Assert.Equal(new[] { "two", "one" }, inChat.Messages.Select(m => m.Body.Text));
            // A start a minute in the future yields an empty list, not an error.
            Assert.Empty(Ok<MessagesResponse>(bot.MaxGetChatMessages("1003", DateTime.Now.AddMinutes(1))).Messages);
            // A null id list is refused.
            Fails(bot.MaxGetMessagesByIds(null), "The Message Ids cannot be empty");
        }

        [Fact]
        public async Task Job15_EditMessageWithEachBodyKind()
        {
            await using var stub = await StubServer.StartAsync();
            var bot = stub.Messenger();
            var first = Send(bot, "1001", "first");
            // This reply links to first and carries a sticker; it is reused below as a Message
            // body.
            var reply = Ok<MessageOneResponse>(bot.MaxSendMessageToChat("1001", MaxMessage.Create("reply").SetLink(first).AddSticker("s1").Build())).Messages;
            var mid = Send(bot, "1001", "draft");
            // Read fetches the draft again each time, so each assertion sees what was stored after
            // the latest edit.
            Message Read() => Ok<MessagesResponse>(bot.MaxGetMessagesByIds(new List<string> { mid })).Messages.Single();

            // MaxEditMessage takes its body as an object. This test passes null with text, a
            // NewMessageBody, a builder with text, and a Message taken from an earlier send.
            Assert.True(Ok<ResponseBase>(bot.MaxEditMessage(mid, "text only", null)).Success);
            Assert.Equal("text only", Read().Body.Text);
            Ok<ResponseBase>(bot.MaxEditMessage(mid, null, new NewMessageBody("body") { Attachments = new List<Attachment> { new LocationAttachment { Latitude = 1, Longitude = 2 } } }));
            Assert.Equal("body", Read().Body.Text);
            Assert.IsType<LocationAttachment>(Read().Body.Attachments.Single());
            // The builder is created with null text, so the separate text argument supplies the
            // text.
            Ok<ResponseBase>(bot.MaxEditMessage(mid, "from builder", MaxMessage.Create(null).AddSticker("s2")));
            Assert.Equal(("from builder", "s2"), (Read().Body.Text, ((StickerAttachment)Read().Body.Attachments.Single()).Payload.Code));
            // A received Message supplies both its text and its reply link to first.
            Ok<ResponseBase>(bot.MaxEditMessage(mid, null, reply));
            Assert.Equal(("reply", first), (Read().Body.Text, Read().Link.Message.Mid));
            Ok<ResponseBase>(bot.MaxEditMessage(mid, null, Ok<MessageOneResponse>(bot.MaxSendMessageToChat("1001", new NewMessageBody("plain"))).Messages));
            Assert.Equal("plain", Read().Body.Text);
            // A body of any other type, here an int, is rejected by type.
            Fails(bot.MaxEditMessage(mid, "x", 42), "Unknow type of body");
        }

        [Fact]
        public async Task Job16_DeletedMessageIsGone()
        {
            await using var stub = await StubServer.StartAsync();
            var bot = stub.Messenger();
            var mid = Send(bot, "1001", "bye");
            // Once deleted, a read by its mid returns an empty list rather than an error.
            Assert.True(Ok<ResponseBase>(bot.MaxDeleteMessage(mid)).Success);
            Assert.Empty(Ok<MessagesResponse>(bot.MaxGetMessagesByIds(new List<string> { mid })).Messages);
        }

        [Fact]
        public async Task Job17_VideoInfoHasItsUrls()
        {
            await using var stub = await StubServer.StartAsync();
            var bot = stub.Messenger();
            var path = Path.GetTempFileName();
            File.WriteAllText(path, "video bytes");
            // The token from a video upload resolves to info whose mp4 720 URL serves the uploaded
            // bytes back, fetched with a plain HttpClient.
            var token = Ok<string>(bot.MaxSimpleUploadFile(path, "video"));
            var info = Ok<VideoInfo>(bot.MaxGetVideoInfo(token));
            Assert.Equal(token, info.Token);
            Assert.Equal("video bytes", await new HttpClient().GetStringAsync(info.Urls.Mp4720));
        }

        [Fact]
        public async Task Job18_WaitForMessagesInDialogs()
        {
            await using var stub = await StubServer.StartAsync();
            var bot = stub.Messenger();
            // The user sends one group message and then one dialog message. With the default
            // filtering, the first wait returns only the dialog message, flattened into Text,
            // From, FromId and IsFile.
            stub.UserSends(202, "in a group", "1001");
            stub.UserSends(201, "hello bot");
            var updates = Ok<UpdatesResponse>(bot.MaxWaitForMessage(1, null, 10));
            Assert.Equal(("hello bot", "anna", "201", false), (updates.Text, updates.From, updates.FromId, updates.IsFile));
            // The reported ChatId equals the dialog chat that a send to that user lands in.
            Assert.Equal(Ok<MessageOneResponse>(bot.MaxSendMessageToUser("201", new NewMessageBody("hi"))).Messages.Recipient.ChatId.ToString(), updates.ChatId);
            // Passing false as the fourth argument returns both updates, the group one included.
            var all = Ok<UpdatesResponse>(bot.MaxWaitForMessage(1, null, 10, false));
            Assert.Equal(2, all.Updates.Count);
            stub.UserSends(202, "a file", null, "file", ("a.txt", "A"));
            // The earlier marker, passed as a string, skips updates already returned, so only the
            // new file message arrives, with IsFile set.
            var next = Ok<UpdatesResponse>(bot.MaxWaitForMessage(5, all.Marker.ToString(), 10));
            Assert.Equal(("Boris Petrov", true), (next.From, next.IsFile));
            // With 0 as the first argument and the latest marker, the call comes back with no
            // updates.
            Assert.Empty(Ok<UpdatesResponse>(bot.MaxWaitForMessage(0, next.Marker.ToString())).Updates);
        }

        [Fact]
        public async Task Job19_AnswerButtonPress()
        {
            await using var stub = await StubServer.StartAsync();
            var bot = stub.Messenger();
            var body = MaxMessage.Create("Continue?").AddButton(bot.CreateCallbackButton("Yes", "yes"));
            var mid = Ok<MessageOneResponse>(bot.MaxSendMessageToUser("201", body.Build())).Messages.Body.Mid;
            stub.UserPresses(201, mid);
            // The press turns into a single callback update whose payload is the button's and
            // whose user is the one who pressed.
            var callback = Ok<UpdatesResponse>(bot.MaxWaitForMessage(1)).Updates.Single().Callback;
            Assert.Equal(("yes", 201L), (callback.Payload, callback.User.Id));
            // An answer carrying neither a message nor a notification is refused.
            Fails(bot.MaxSendInlineButtonsAnswer(callback.CallbackId), "needs a message or a notification");
            Assert.True(Ok<ResponseBase>(bot.MaxSendInlineButtonsAnswer(callback.CallbackId, MaxMessage.Create("Done"), "Saved")).Success);
            // Answering with a message replaced the pressed message's text, which shows when the
            // message is read by its mid.
            Assert.Equal("Done", Ok<MessagesResponse>(bot.MaxGetMessagesByIds(new List<string> { mid })).Messages[0].Body.Text);
            // A second answer to the same callback id comes back as an error.
            Assert.True(bot.MaxSendInlineButtonsAnswer(callback.CallbackId, null, "again").IsError);
        }

        [Fact]
        public async Task Job20_DownloadAttachments()
        {
            await using var stub = await StubServer.StartAsync();
            var bot = stub.Messenger();
            stub.UserSends(201, "files", null, "file", ("a.txt", "first"), ("b.txt", "second"));
            var updates = Ok<UpdatesResponse>(bot.MaxWaitForMessage(1));
            var folder = Directory.CreateTempSubdirectory().FullName;
            // Given a folder, DownloadAttachments returns a list of paths named after the
            // attachments' filenames, in order.
            var paths = Ok<List<string>>(bot.DownloadAttachments(folder, updates, 10));
            Assert.Equal(new[] { "first", "second" }, paths.Select(File.ReadAllText));
            Assert.Equal(new[] { "a.txt", "b.txt" }, paths.Select(Path.GetFileName));
            var single = Path.Combine(folder, "single.bin");
            // Given a file path instead, it returns that path as a single string and writes the
            // first attachment's content there.
            Assert.Equal(single, Ok<string>(bot.DownloadAttachments(single, updates, 10)));
            Assert.Equal("first", File.ReadAllText(single));
        }

        [Fact]
        public async Task Job21_CallsGoThroughTheManualProxy()
        {
            await using var stub = await StubServer.StartAsync();
            // This messenger is built before the ini is written, and the last assertion expects it
            // to fail to reach the .invalid host.
            var unreachable = new MaxBotMessenger(StubServer.Token, 5) { BaseUrl = "http://max.invalid" };
            // Type 0 with the server's own port makes the server act as the HTTP proxy, so
            // requests addressed to the .invalid host still reach it.
            StubServer.WriteProxyIni("[Main]\nManualProxy=1\nType=0\nAddress=127.0.0.1\nPort=" + new Uri(stub.Url).Port);
            try
            {
                var viaProxy = new MaxBotMessenger(StubServer.Token, 5) { BaseUrl = "http://max.invalid" };
                Assert.Equal("echo_bot", Ok<BotInfo>(viaProxy.MaxGetBotInfo()).Username);
            }
            finally
            {
                // Clearing the variable keeps later tests from picking up this proxy.
                Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", null);
            }
            Assert.True(unreachable.MaxGetBotInfo().IsError);
        }
    }
}
