/*
 * Checks the JSON converters that map a type field onto concrete attachment, button, markup and
 * update classes, together with the helpers the jobs rely on. In every case here, a type value the
 * converter doesn't know deserializes to a null entry instead of throwing, and Names records that
 * entry as a null class name. UploadResult is checked for success and for which token it reports
 * per upload kind, ClassProxy for how it parses a loosely written ini, and AddQuery for how it
 * escapes values.
 */
using MaxBotApi.Extensions;
using MaxBotApi.Models;
using Newtonsoft.Json;
using Xunit;

namespace MaxBotApi.Tests
{
    /// <summary>
    /// The rules the jobs rest on: the converters, UploadResult, ClassProxy's ini reader and AddQuery.
    /// </summary>
    public class RulesTests
    {
        /// <summary>
        /// The null-conditional turns a null entry into a null name, so an unknown type shows up as
        /// null in the expected sequence.
        /// </summary>
        static List<string?> Names<T>(IEnumerable<T> items) => items.Select(i => i?.GetType().Name).ToList();

        [Fact]
        public void AttachmentConverterPicksTheClassByType()
        {
            // The list holds one attachment per known type plus an unknown type at the end, and
            // the index casts below rely on this order.
            var body = JsonConvert.DeserializeObject<MessageBody>(@"{""attachments"":[
                {""type"":""image"",""payload"":{""photo_id"":7,""token"":""t"",""url"":""u""}},
                {""type"":""video"",""payload"":{""token"":""v""},""thumbnail"":{""url"":""th""},""duration"":3},
                {""type"":""audio"",""payload"":{""token"":""a""},""transcription"":""words""},
                {""type"":""file"",""payload"":{""url"":""f""},""filename"":""a.pdf"",""size"":10},
                {""type"":""sticker"",""payload"":{""code"":""c""}},
                {""type"":""contact"",""payload"":{""max_info"":{""user_id"":5,""first_name"":""Ann""}}},
                {""type"":""inline_keyboard"",""payload"":{""buttons"":[[{""type"":""callback"",""text"":""A""}]]}},
                {""type"":""share"",""payload"":{""url"":""s""}},
                {""type"":""location"",""latitude"":1.5,""longitude"":2.5},
                {""type"":""hologram""}]}");
            Assert.Equal(new[] { "ImageAttachment", "VideoAttachment", "AudioAttachment", "FileAttachment", "StickerAttachment", "ContactAttachment",
                "InlineKeyboardAttachment", "ShareAttachment", "LocationAttachment", null }, Names(body.Attachments));
            // Snake-case fields such as photo_id, max_info and first_name map onto the model
            // properties.
            Assert.Equal(7, ((ImageAttachment)body.Attachments[0]).Payload.Photo_id);
            Assert.Equal(("th", 3), (((VideoAttachment)body.Attachments[1]).Thumbnail.Url, ((VideoAttachment)body.Attachments[1]).Duration));
            Assert.Equal(("a.pdf", 10L), (((FileAttachment)body.Attachments[3]).Filename, ((FileAttachment)body.Attachments[3]).Size));
            Assert.Equal("Ann", ((ContactAttachment)body.Attachments[5]).Payload.MaxInfo.FirstName);
            Assert.Equal(2.5, ((LocationAttachment)body.Attachments[8]).Longitude);
        }

        [Fact]
        public void ButtonConverterPicksTheClassByType()
        {
            // The chat button type is not known to the converter, so it becomes the null at the
            // end of the second row.
            var keyboard = JsonConvert.DeserializeObject<KeyboardPayload>(@"{""buttons"":[
                [{""type"":""callback"",""payload"":""p""},{""type"":""link"",""url"":""https://a""},{""type"":""request_geo_location"",""quick"":true}],
                [{""type"":""request_contact""},{""type"":""open_app"",""contact_id"":9},{""type"":""message""},{""type"":""clipboard""},{""type"":""chat""}]]}");
            Assert.Equal(new[] { "CallbackButton", "LinkButton", "GeoButton", "ContactButton", "OpenAppButton", "MessageButton", "ClipboardButton", null },
                Names(keyboard.Buttons.SelectMany(row => row)));
            Assert.Equal(9, ((OpenAppButton)keyboard.Buttons[1][1]).ContactId);
            Assert.True(((GeoButton)keyboard.Buttons[0][2]).Quick);
        }

        [Fact]
        public void MarkupConverterPicksTheClassByType()
        {
            // Both strong and underline map to SimpleMarkup, which keeps the raw type string.
            // Blink is unknown and becomes null.
            var markup = JsonConvert.DeserializeObject<MessageBody>(@"{""markup"":[{""type"":""link"",""url"":""https://a"",""from"":1,""length"":2},
                {""type"":""user_mention"",""user_id"":5},{""type"":""strong""},{""type"":""underline""},{""type"":""blink""}]}").Markup;
            Assert.Equal(new[] { "LinkMarkup", "UserMentionMarkup", "SimpleMarkup", "SimpleMarkup", null }, Names(markup));
            Assert.Equal(("https://a", 1, 2), (((LinkMarkup)markup[0]).Url, markup[0].From, markup[0].Length));
            Assert.Equal(("underline", 5L), (markup[3].Type, ((UserMentionMarkup)markup[1]).UserId));
        }

        [Fact]
        public void UpdateConverterPicksTheClassByType()
        {
            // message_edited shares MessageUpdate with message_created, and message_chat_created
            // is unknown.
            var updates = JsonConvert.DeserializeObject<List<UpdateBase>>(@"[
                {""update_type"":""message_created"",""message"":{""body"":{""text"":""hi""}}},{""update_type"":""message_edited""},
                {""update_type"":""message_callback"",""callback"":{""callback_id"":""c1"",""user"":{""user_id"":3}}},
                {""update_type"":""message_removed"",""message_id"":""m1"",""chat_id"":4},{""update_type"":""user_added"",""inviter_id"":8},
                {""update_type"":""dialog_muted"",""muted_until"":99},{""update_type"":""bot_started"",""payload"":""deep""},
                {""update_type"":""chat_title_changed"",""title"":""T""},{""update_type"":""message_chat_created""}]");
            Assert.Equal(new[] { "MessageUpdate", "MessageUpdate", "MessageCallbackUpdate", "MessageRemovedUpdate", "ChatMemberUpdate",
                "DialogStateUpdate", "BotStatusUpdate", "ChatTitleUpdate", null }, Names(updates));
            Assert.Equal(("hi", "message_edited"), (((MessageUpdate)updates[0]).Message.Body.Text, updates[1].UpdateType));
            // The cast from UpdateBase to Update succeeds, so the callback update's class is
            // Update or derives from it.
            Assert.Equal(("c1", 3L), (((Update)updates[2]).Callback.CallbackId, ((Update)updates[2]).Callback.User.Id));
            Assert.Equal(("m1", 4L), (((MessageRemovedUpdate)updates[3]).MessageId, ((MessageRemovedUpdate)updates[3]).ChatId));
            Assert.Equal(("deep", "T"), (((BotStatusUpdate)updates[6]).Payload, ((ChatTitleUpdate)updates[7]).Title));
            // When the only update is of an unknown type, Text stays null, IsFile false and From
            // empty, with no exception.
            var unknownFirst = JsonConvert.DeserializeObject<UpdatesResponse>(@"{""updates"":[{""update_type"":""message_chat_created""}]}")!;
            Assert.Equal(((string?)null, false, ""), (unknownFirst.Text, unknownFirst.IsFile, unknownFirst.From));
        }

        [Theory]
        [InlineData(UploadFileType.Image, "{\"photos\":{\"p1\":{\"token\":\"img\"}}}", null, true, "img")]
        [InlineData(UploadFileType.Image, "{\"token\":\"img\"}", null, true, "img")]
        [InlineData(UploadFileType.File, "{\"token\":\"doc\"}", null, true, "doc")]
        [InlineData(UploadFileType.Video, null, true, true, "pre")]
        [InlineData(UploadFileType.Audio, null, false, false, "pre")]
        public void UploadResultDecidesSuccessAndToken(UploadFileType type, string? reply, bool? confirmed, bool success, string token)
        {
            var result = reply == null ? new UploadResult() : JsonConvert.DeserializeObject<UploadResult>(reply)!;
            result.FileType = type;
            result.XmlUploadConfirmed = confirmed;
            // The fallback token pre is returned only in the rows where the reply held no token.
            Assert.Equal((success, token), (result.IsSuccess(), result.GetEffectiveToken("pre")));
        }

        [Theory]
        [InlineData("0", true, false)]
        [InlineData("1", false, true)]
        public void ClassProxyReadsTheManualProxyFromTheIni(string type, bool isHttp, bool isSocks)
        {
            // The ini mixes a comment, a key before any section, a mixed-case section, spaced and
            // differently cased keys, true and yes booleans, a quoted address and a fractional
            // port. The expectations require NoProxy outside the section to be ignored, the quotes
            // stripped, the port cut to 3128, the username read as base64 text and the password
            // returned empty.
            StubServer.WriteProxyIni($"; host settings\nNoProxy=1\n[MAIN]\nmanualproxy = true\nSystemProxy=false\nType={type}\n" +
                $"Address=\"proxy.local\"\nPort=3128.9\nAuthentication=yes\nUsername={Convert.ToBase64String("иван"u8.ToArray())}\nPassword=plain\n");
            try
            {
                var proxy = new ClassProxy();
                var item = proxy.GetWebProxy("https://platform-api2.max.ru");
                Assert.False(proxy.NoProxy);
                Assert.Equal((isHttp, isSocks, "proxy.local", 3128), (item.IsHTTP, item.IsSOCKS, item.Address, item.Port));
                Assert.Equal((true, "иван", ""), (item.Authentication, item.Username, item.Password));
            }
            finally
            {
                Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", null);
            }
            // With the variable cleared, no ini is found and GetWebProxy returns null.
            Assert.Null(new ClassProxy().GetWebProxy("https://platform-api2.max.ru"));
        }

        [Fact]
        public void AddQueryBuildsTheQueryString()
        {
            // The first AddQuery adds the question mark and later ones append with an ampersand.
            // Values are escaped, commas as %2C and spaces as %20.
            var url = new Uri("https://h/updates").AddQuery("limit", "5").AddQuery("types", "message_created,message_callback");
            Assert.Equal("https://h/updates?limit=5&types=message_created%2Cmessage_callback", url.ToString());
            Assert.Equal("https://h/?q=a%20b", new Uri("https://h/").AddQuery("q", "a b").AbsoluteUri);
        }
    }
}
