using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using MaxBotApi.Models;

namespace MaxBotApi.Clients
{
    #region tools
    /// <summary>
    /// Wraps each client call so that it never throws: every outcome, including parse and network
    /// failures, comes back as an InvokeResult with IsError set on failure.
    /// </summary>
    public class MaxBotMessenger : MaxBotClient
    {
        #region function
        public MaxBotMessenger(string access_Token, int timeout) : base(access_Token, timeout) { }

        #region tools
        /// <summary>
        /// Turns an identifier string into a long. Blank input throws with the given message;
        /// non-numeric or out-of-range text throws from long.Parse. Callers rely on the surrounding
        /// catch to turn either into an error result.
        /// </summary>
        long GetCorrectLongParametr(string value, string errorMessage = "The chatId cannot be empty")
        {
            long result = 0;
            if (!string.IsNullOrWhiteSpace(value))
            {
                result = long.Parse(value);
            }
            else
            {
                throw new Exception(errorMessage);
            }
            return result;
        }

        /// <summary>
        /// Accepts a received Message, a ready NewMessageBody or a MessageBuilder and converts it
        /// to a NewMessageBody. Null yields null, so callers can send no body; any other type
        /// throws ArgumentException.
        /// </summary>
        MaxBotApi.Models.NewMessageBody RecognizeBody(object? body)
        {
            MaxBotApi.Models.NewMessageBody content = null;
            if (body != null)
            {
                if (body is MaxBotApi.Models.Message message)
                {
                    content = new MaxBotApi.Models.NewMessageBody();
                    // Text and attachments are taken from the received message's body; the
                    // attachment list is shared, not copied, so later changes to it show in both.
                    content.Text = message.Body.Text;
                    content.Attachments = message.Body.Attachments;
                    if (message.Link != null)
                        content.Link = new MaxBotApi.Models.NewMessageLink()
                        {
                            Type = message.Link.Type,
                            Mid = message.Link.Message.Mid
                        };
                }
                else if (body is MaxBotApi.Models.NewMessageBody newMessageBody)
                {
                    content = newMessageBody;
                }
                else if (body is MaxMessage.MessageBuilder builder)
                {
                    content = builder.Build(true);
                }
                else
                {
                    throw new ArgumentException("Unknow type of body");
                }
            }
            // The null-forgiving operator only silences the compiler; content is still null when
            // body was null.
            return content!;
        }
        #endregion
        #endregion

        /// <summary>
        /// Allows getting general information about bot
        /// </summary>
        /// <returns></returns>
        public  InvokeResult MaxGetBotInfo()
        {
            try
            {
                var result = (this as MaxBotApi.Interfaces.IMaxBotClient).GetBotInfo();
                return new InvokeResult(result);
            }
            catch (Exception ex)
            {
                return new InvokeResult(ex.Message) { IsError = true };
            }
        }

        /// <summary>
        /// Gets a list of chat group (and also dialogs that the bot participated in).
        /// The result is returned using pagination
        /// </summary>
        /// <param name="count"></param>
        /// <param name="marker"></param>
        /// <returns></returns>
        public InvokeResult MaxGetChats(int count = 50, string? marker = null)
        {
            try
            {
                // An empty or whitespace marker means the first page; otherwise it must be numeric
                // or the call fails with the parse error.
                long? markerId = null;
                if (!string.IsNullOrWhiteSpace(marker))
                {
                    markerId = long.Parse(marker);
                }
                var result = (this as MaxBotApi.Interfaces.IMaxBotClient).GetChats(count, markerId);
                return new InvokeResult(result);
            }
            catch (Exception ex)
            {
                return new InvokeResult(ex.Message) { IsError = true };
            }
        }

        /// <summary>
        /// allows you to get information about a specific chat, using its ID
        /// </summary>
        /// <param name="chatId"></param>
        /// <returns></returns>
        public InvokeResult MaxGetChatById(string chatId)
        {
            try
            {
                // Same check as GetCorrectLongParametr, written out inline with the same message.
                long id = 0;
                if (!string.IsNullOrWhiteSpace(chatId))
                {
                    id = long.Parse(chatId);
                }
                else
                {
                    throw new Exception("The chatId cannot be empty");
                }
                var result = (this as MaxBotApi.Interfaces.IMaxBotClient).GetChatById(id);
                return new InvokeResult(result);
            }
            catch (Exception ex)
            {
                return new InvokeResult(ex.Message) { IsError = true };
            }
        }

        /// <summary>
        /// 	Method allows to edit chat info
        /// </summary>
        /// <param name="chatId"></param>
        /// <param name="title"></param>
        /// <param name="pin"></param>
        /// <param name="notify"></param>
        /// <returns></returns>
        public InvokeResult MaxUpdateChat(string chatId, string? title = null, string? pin = null, bool? notify = null)
        {
            try
            {
                // Blank title and pin are sent as null so that whitespace is not applied as a
                // value.
                if (string.IsNullOrWhiteSpace(title)) { title = null; }
                if (string.IsNullOrWhiteSpace(pin)) { pin = null; }
                // Unlike the other methods, no blank check is made here, so an empty chatId fails
                // with the parse message instead of "The chatId cannot be empty".
                var id = long.Parse(chatId);
                var result = (this as MaxBotApi.Interfaces.IMaxBotClient).UpdateChat(id, title, pin, notify);
                return new InvokeResult(result);
            }
            catch (Exception ex)
            {
                return new InvokeResult(ex.Message) { IsError = true };
            }
        }

        /// <summary>
        /// Method removes chat
        /// </summary>
        /// <param name="chatId"></param>
        /// <returns></returns>
        public InvokeResult MaxDeleteChat(string chatId)
        {
            try
            {
                var id = GetCorrectLongParametr(chatId);
                var result = (this as MaxBotApi.Interfaces.IMaxBotClient).DeleteChat(id);
                return new InvokeResult(result);
            }
            catch (Exception ex)
            {
                return new InvokeResult(ex.Message) { IsError = true };
            }
        }

        /// <summary>
        /// here you can send bot action to the chat that means bot is typing, sending photo, video, etc. 
        /// </summary>
        /// <param name="chatId"></param>
        /// <returns></returns>
        public InvokeResult MaxSendChatAction(string chatId, string action)
        {
            try
            {
                var id = GetCorrectLongParametr(chatId);
                var result = (this as MaxBotApi.Interfaces.IMaxBotClient).SendChatAction(id, action);
                return new InvokeResult(result);
            }
            catch (Exception ex)
            {
                return new InvokeResult(ex.Message) { IsError = true };
            }
        }

        /// <summary>
        /// This method allows to get pinned message in a chat
        /// </summary>
        /// <param name="chatId"></param>
        /// <returns></returns>
        public InvokeResult MaxGetPinnedMessage(string chatId)
        {
            try
            {
                var id = GetCorrectLongParametr(chatId);
                var result = (this as MaxBotApi.Interfaces.IMaxBotClient).GetPinnedMessage(id);
                return new InvokeResult(result);
            }
            catch (Exception ex)
            {
                return new InvokeResult(ex.Message) { IsError = true };
            }
        }

        /// <summary>
        /// This method allows to pin the message on the chat
        /// </summary>
        /// <param name="chatId"></param>
        /// <param name="messageId"></param>
        /// <param name="ntfy"></param>
        /// <returns></returns>
        public InvokeResult MaxPinMessage(string chatId, string messageId, bool ntfy = true)
        {
            try
            {
                var id = GetCorrectLongParametr(chatId);
                // messageId is passed through as text, without parsing, unlike chatId.
                var result = (this as MaxBotApi.Interfaces.IMaxBotClient).PinMessage(id, messageId, ntfy);
                return new InvokeResult(result);
            }
            catch (Exception ex)
            {
                return new InvokeResult(ex.Message) { IsError = true };
            }
        }

        /// <summary>
        /// This method allows to unpin the message in the chat
        /// </summary>
        /// <param name="chatId"></param>
        /// <returns></returns>
        public InvokeResult MaxUnpinMessage(string chatId)
        {
            try
            {
                var id = GetCorrectLongParametr(chatId);
                var result = (this as MaxBotApi.Interfaces.IMaxBotClient).UnpinMessage(id);
                return new InvokeResult(result);
            }
            catch (Exception ex)
            {
                return new InvokeResult(ex.Message) { IsError = true };
            }
        }

        /// <summary>
        /// Allows bot get information about itself in a chat
        /// </summary>
        /// <param name="chatId"></param>
        /// <returns></returns>
        public InvokeResult MaxGetBotMembership(string chatId)
        {
            try
            {
                var id = GetCorrectLongParametr(chatId);
                var result = (this as MaxBotApi.Interfaces.IMaxBotClient).GetBotMembership(id);
                return new InvokeResult(result);
            }
            catch (Exception ex)
            {
                return new InvokeResult(ex.Message) { IsError = true };
            }
        }

        /// <summary>
        /// Allows bot to remove itself from chat participants
        /// </summary>
        /// <param name="chatId"></param>
        /// <returns></returns>
        public InvokeResult MaxRemoveBotFrom(string chatId)
        {
            try
            {
                var id = GetCorrectLongParametr(chatId);
                var result = (this as MaxBotApi.Interfaces.IMaxBotClient).RemoveBotFrom(id);
                return new InvokeResult(result);
            }
            catch (Exception ex)
            {
                return new InvokeResult(ex.Message) { IsError = true };
            }
        }

        /// <summary>
        /// Returns all chat administrators.
        /// </summary>
        /// <param name="chatId"></param>
        /// <returns></returns>
        public InvokeResult MaxGetChatAdmins(string chatId)
        {
            try
            {
                var id = GetCorrectLongParametr(chatId);
                var result = (this as MaxBotApi.Interfaces.IMaxBotClient).GetChatAdmins(id);
                return new InvokeResult(result);
            }
            catch (Exception ex)
            {
                return new InvokeResult(ex.Message) { IsError = true };
            }
        }

        /// <summary>
        /// Makes user with user_id an admin in a specific chat.
        /// </summary>
        /// <param name="chatId"></param>
        /// <param name="userId"></param>
        /// <param name="permissions">Сan be represented as comma-separated </param>
        /// <returns></returns>
        public InvokeResult MaxAddChatAdmin(string chatId, string userId, string permissions)
        {
            try
            {
                var cchatId = GetCorrectLongParametr(chatId);
                var cuserId = GetCorrectLongParametr(userId, "The User Id cannot be empty");
                // Permissions arrive as one comma-separated string, for example "a,b" becomes
                // ["a","b"]. Pieces are not trimmed, so "a, b" keeps the leading space in " b".
                if (!string.IsNullOrWhiteSpace(permissions))
                {
                    var cpermissions = permissions.Split(',').ToList();
                    var result = (this as MaxBotApi.Interfaces.IMaxBotClient).AddChatAdmin(cchatId, cuserId, cpermissions);
                    return new InvokeResult(result);
                }
                // Blank permissions are rejected before any request is sent.
                return new InvokeResult("Permissions cannot be empty") { IsError = true };
            }
            catch (Exception ex)
            {
                return new InvokeResult(ex.Message) { IsError = true };
            }
        }

        /// <summary>
        /// Removes admin permissions from the user. The user remains a member of the chat.
        /// </summary>
        /// <param name="chatId"></param>
        /// <param name="userId"></param>
        /// <returns></returns>
        public InvokeResult MaxRemoveChatAdmin(string chatId, string userId)
        {
            try
            {
                var cchatId = GetCorrectLongParametr(chatId);
                var cuserId = GetCorrectLongParametr(userId, "The User Id cannot be empty");
                var result = (this as MaxBotApi.Interfaces.IMaxBotClient).RemoveChatAdmin(cchatId, cuserId);
                return new InvokeResult(result);
            }
            catch (Exception ex)
            {
                return new InvokeResult(ex.Message) { IsError = true };
            }
        }

        /// <summary>
        /// Returns users participating in chat.
        /// </summary>
        /// <param name="chatId"></param>
        /// <param name="userIds">Can be represented as comma-separated</param>
        /// <param name="count"></param>
        /// <param name="marker"></param>
        /// <returns></returns>
        public InvokeResult MaxGetChatMembers(string chatId, List<string>? userIds = null, int count = 50, string? marker = null)
        {
            try
            {
                var cchatId = GetCorrectLongParametr(chatId);
                long? cmarker = null;
                if (!string.IsNullOrWhiteSpace(marker))
                {
                    // A blank marker leaves cmarker null; the blank check means
                    // GetCorrectLongParametr's empty-chatId message can never come from here.
                    cmarker = GetCorrectLongParametr(marker);
                }
                // Each user id is parsed separately; one non-numeric entry fails the whole call,
                // and a null list stays null.
                var cuserIds = userIds != null ? userIds.Select(s => long.Parse(s)).ToList() : null;
                var result = (this as MaxBotApi.Interfaces.IMaxBotClient).GetChatMembers(cchatId, cuserIds, count, cmarker);
                return new InvokeResult(result);
            }
            catch (Exception ex)
            {
                return new InvokeResult(ex.Message) { IsError = true };
            }
        }

        /// <summary>
        /// Adds members to chat. 
        /// This method can also be used to invite new users to the dialog (chat with 1 user).
        /// Method will return HTTP 200 if all users from user_ids were successfully added to chat, otherwise it will return HTTP 400 with an error message. 
        /// If some users from the list are not found information about them will be returned in the response body under failed_user_ids, errors and message fields. 
        /// </summary>
        /// <param name="chatId"></param>
        /// <param name="userIds"></param>
        /// <returns></returns>
        public InvokeResult? MaxAddChatMembers(string chatId, List<string> userIds)
        {
            try
            {
                var cchatId = GetCorrectLongParametr(chatId);
                // A null list is passed through as null rather than rejected here.
                var cuserIds = userIds != null ? userIds.Select(s => long.Parse(s)).ToList() : null;
                var result = (this as MaxBotApi.Interfaces.IMaxBotClient).AddChatMember(cchatId, cuserIds);
                return new InvokeResult(result);
            }
            catch (Exception ex)
            {
                return new InvokeResult(ex.Message) { IsError = true };
            }
        }

        /// <summary>
        /// Removes chat member from chat.
        /// </summary>
        /// <param name="chatId"></param>
        /// <param name="userId"></param>
        /// <param name="block"></param>
        /// <returns></returns>
        public InvokeResult MaxRemoveChatMember(string chatId, string userId, bool block = false)
        {
            try
            {
                var cchatId = GetCorrectLongParametr(chatId);
                var cuserId = GetCorrectLongParametr(userId, "The User Id cannot be empty");
                var result = (this as MaxBotApi.Interfaces.IMaxBotClient).RemoveChatMembers(cchatId, cuserId, block);
                return new InvokeResult(result);
            }
            catch (Exception ex)
            {
                return new InvokeResult(ex.Message) { IsError = true };
            }
        }

        /// <summary>
        /// This method allows you to load multimedia for a subsequent message distribution, simple implement.
        /// Supports the types Image, Video, Audio, File
        /// </summary>
        /// <param name="filePath"></param>
        /// <param name="fileType"></param>
        /// <param name="maxRetries"></param>
        /// <returns></returns>
        public InvokeResult MaxSimpleUploadFile(string filePath, string fileType, int maxRetries = 3)
        {
            try
            {
                // File type names are matched ignoring case, so "Image" and "IMAGE" both map to
                // UploadFileType.Image.
                var allowedTypes = new Dictionary<string, UploadFileType>(StringComparer.OrdinalIgnoreCase)
                {
                    { "image", UploadFileType.Image },
                    { "video", UploadFileType.Video },
                    { "audio", UploadFileType.Audio },
                    { "file", UploadFileType.File }
                };
                // An unknown type returns an error result listing the accepted names, without
                // reaching the upload.
                if (!allowedTypes.TryGetValue(fileType, out var type))
                {
                    return new InvokeResult(
                        $"Неверный тип файла: {fileType}. Допустимые значения: " +
                        string.Join(", ", allowedTypes.Keys))
                    {
                        IsError = true
                    };
                }
                var result = (this as MaxBotApi.Interfaces.IMaxBotClient).SimpleUploadFile(filePath, type, maxRetries);
                return new InvokeResult(result);
            }
            catch (Exception ex)
            {
                return new InvokeResult(ex.Message) { IsError = true };
            }
        }

        /// <summary>
        /// Method allows to get a list of messages in the chat by their identifier
        /// </summary>
        /// <param name="messageIds"></param>
        /// <returns></returns>
        public InvokeResult MaxGetMessagesByIds(List<string>? messageIds)
        {
            try
            {
                // Only a null list is rejected; an empty list is joined into an empty string and
                // still sent.
                if (messageIds != null)
                {
                    // Ids are sent as one comma-separated string, for example ["1","2"] becomes
                    // "1,2".
                    var messageids = string.Join(",", messageIds);
                    var result = (this as MaxBotApi.Interfaces.IMaxBotClient).GetMessagesByIds(messageids);
                    return new InvokeResult(result);
                }
                return new InvokeResult("The Message Ids cannot be empty") { IsError = true };
            }
            catch (Exception ex)
            {
                return new InvokeResult(ex.Message) { IsError = true };
            }
        }

        /// <summary>
        /// Method allows to get messages in chat
        /// </summary>
        /// <param name="chatId"></param>
        /// <param name="start"></param>
        /// <param name="end"></param>
        /// <param name="count"></param>
        /// <returns></returns>
        public InvokeResult MaxGetChatMessages(string chatId, DateTime? start = null, DateTime? end = null, int count = 50)
        {
            try
            {
                var id = GetCorrectLongParametr(chatId);
                var result = (this as MaxBotApi.Interfaces.IMaxBotClient).GetMessagesByPeriod(id, start, end, count);
                return new InvokeResult(result);
            }
            catch (Exception ex)
            {
                return new InvokeResult(ex.Message) { IsError = true };
            }
        }

        /// <summary>
        /// Method allows send new message to specified recepient.
        /// </summary>
        /// <param name="userId"></param>
        /// <param name="body"></param>
        /// <returns></returns>
        public InvokeResult? MaxSendMessageToUser(string userId, MaxBotApi.Models.NewMessageBody body)
        {
            try
            {
                var id = GetCorrectLongParametr(userId, "The User Id cannot be empty");
                var result = (this as MaxBotApi.Interfaces.IMaxBotClient).SendMessageToUser(id, body);
                return new InvokeResult(result);
            }
            catch (Exception ex)
            {
                return new InvokeResult(ex.Message) { IsError = true };
            }
        }

        /// <summary>
        /// Method allows send new message to specified recipient
        /// </summary>
        /// <param name="chatId"></param>
        /// <param name="body"></param>
        /// <returns></returns>
        public InvokeResult? MaxSendMessageToChat(string chatId, MaxBotApi.Models.NewMessageBody body)
        {
            try
            {
                var id = GetCorrectLongParametr(chatId);
                var result = (this as MaxBotApi.Interfaces.IMaxBotClient).SendMessageToChat(id, body);
                return new InvokeResult(result);
            }
            catch (Exception ex)
            {
                return new InvokeResult(ex.Message) { IsError = true };
            }
        }

        /// <summary>
        /// Method allows to edit message by messageId.
        /// Content of the old attachments that you don't want to change can be omitted and will stay as is.
        /// If you don't want to change the text leave null.
        /// </summary>
        /// <param name="messageId"></param>
        /// <param name="TextMessage"></param>
        /// <param name="body"></param>
        /// <returns></returns>
        public InvokeResult MaxEditMessage(string messageId, string? TextMessage, object? body)
        {
            try
            {
                // A null body gives null content, so only TextMessage is passed on for the edit.
                var content = RecognizeBody(body);
                var result = (this as MaxBotApi.Interfaces.IMaxBotClient).EditMessage(messageId, TextMessage, content);
                return new InvokeResult(result);
            }
            catch (Exception ex)
            {
                return new InvokeResult(ex.Message) { IsError = true };
            }
        }

        /// <summary>
        /// Method allows to delete message by its id
        /// </summary>
        /// <param name="messageId"></param>
        /// <returns></returns>
        public InvokeResult MaxDeleteMessage(string messageId)
        {
            try
            {
                var result = (this as MaxBotApi.Interfaces.IMaxBotClient).DeleteMessage(messageId);
                return new InvokeResult(result);
            }
            catch (Exception ex)
            {
                return new InvokeResult(ex.Message) { IsError = true };
            }
        }

        /// <summary>
        /// This method allows to get detailed information about the video
        /// </summary>
        /// <param name="videoToken"></param>
        /// <returns></returns>
        public InvokeResult MaxGetVideoInfo(string videoToken)
        {
            try
            {
                var result = (this as MaxBotApi.Interfaces.IMaxBotClient).GetVideoInfo(videoToken);
                return new InvokeResult(result);
            }
            catch (Exception ex)
            {
                return new InvokeResult(ex.Message) { IsError = true };
            }
        }

        /// <summary>
        /// When a user presses a button of type callback, bot will receive an update where callback.type="message_callback".
        /// The update will contain a callback_id.
        /// All the fields from the original message will be included in the update as well.
        /// In order to notify the user that bot has received the update and is processing it, 
        /// bot should answer the callback by sending a request with a message or a notification for the user to see.
        /// </summary>
        /// <param name="message"></param>
        /// <param name="notification"></param>
        /// <returns></returns>
        public InvokeResult MaxSendInlineButtonsAnswer(string callbackId, object? message = null, string notification = null)
        {
            try
            {
                // With no message only the notification is passed on; both may be null.
                var content = RecognizeBody(message);
                var result = (this as MaxBotApi.Interfaces.IMaxBotClient).SendInlineButtonsAnswer(callbackId, content, notification);
                return new InvokeResult(result);
            }
            catch (Exception ex)
            {
                return new InvokeResult(ex.Message) { IsError = true };
            }
        }

        /// <summary>
        /// Method allows to wait new message from the Mx server
        /// marker = null;
        /// CountMessage = 1;
        /// </summary>
        public InvokeResult MaxWaitForMessage(int timeoutSeconds = 30, string? marker = null, int CountMessage = 1, bool isOnlyDialogs = true)
        {
            try
            {
                long? cmarker = null;
                if (!string.IsNullOrWhiteSpace(marker))
                {
                    // Marker rules match MaxGetChats: blank means no marker, otherwise it must
                    // parse as a long.
                    cmarker = GetCorrectLongParametr(marker);
                }
                var result = (this as MaxBotApi.Interfaces.IMaxBotClient).WaitForMessage(timeoutSeconds, cmarker, CountMessage, isOnlyDialogs);
                return new InvokeResult(result);
            }
            catch (Exception ex)
            {
                return new InvokeResult(ex.Message) { IsError = true };
            }
        }

        /// <summary>
        /// Method allows you to download files and images into path
        /// </summary>
        /// <param name="path"></param>
        /// <param name="response"></param>
        /// <param name="timeout"></param>
        /// <returns></returns>
        public InvokeResult DownloadAttachments(string path, UpdatesResponse response, int timeout)
        {
            try
            {
                // With no attachments nothing is downloaded and an empty string is returned as a
                // success.
                if (response.Attachments == null || response.Attachments.Count == 0) return new InvokeResult("");
                string result = (this as MaxBotApi.Interfaces.IMaxBotClient).DownloadAttachments(path, response, timeout);
                FileInfo fileInfo = new FileInfo(path);
                // If path is a directory the client result is read as several paths joined by '|',
                // for example "a.jpg|b.pdf" gives two entries; otherwise the single string is
                // returned. FileInfo.Attributes throws when path does not exist, which ends up as
                // an error result.
                if (fileInfo.Attributes.HasFlag(FileAttributes.Directory))
                {
                    string[] paths = result.Split('|');
                    return new InvokeResult(new List<string>(paths));
                }
                else
                {
                    return new InvokeResult(result);
                }
            }
            catch (Exception ex)
            {
                return new InvokeResult(ex.Message) { IsError = true };
            }
        }

        /// <summary>
        /// Result holder returned by every Max* method. On success Value holds the client result;
        /// on error it holds the exception message and IsError is true.
        /// </summary>
        public class InvokeResult
        {
            public bool IsError { get; set; } = false;

            public object Value = null;

            public InvokeResult(object obj)
            {
                Value = obj;
            }
        }

        #region constructor layouts for developer
        #region MaxMessage (Create layout of message)
        public static class MaxMessage
        {
            public static MessageBuilder Create(string? text = null) => new MessageBuilder(text);

            /// <summary>
            /// Collects a message body step by step; each Add* call appends one attachment in call
            /// order, and the methods return the builder so calls can be chained.
            /// </summary>
            public class MessageBuilder
            {
                readonly MaxBotApi.Models.NewMessageBody _body;
                /// <summary>
                /// Null until the first button is added, so a message without buttons gets no
                /// keyboard attachment.
                /// </summary>
                List<List<InlineButton>> _keyboard;

                public MessageBuilder(string text)
                {
                    _body = new MaxBotApi.Models.NewMessageBody()
                    {
                        Text = text,
                        Attachments = new List<Attachment>()
                    };
                }

                public MessageBuilder SetFormat(TextFormat format)
                {
                    _body.Format = format;
                    return this;
                }

                public MessageBuilder DisableNotify()
                {
                    _body.Notify = false;
                    return this;
                }

                public MessageBuilder SetLink(string mid, string type = "reply")
                {
                    _body.Link = new NewMessageLink { Mid = mid, Type = type };
                    return this;
                }

                public MessageBuilder AddPhoto(string? token = null, string? url = null, long? photoId = null)
                {
                    // Blank token and url are stored as null so they are not sent as empty values.
                    if(string.IsNullOrWhiteSpace(token)) { token = null; }
                    if(string.IsNullOrWhiteSpace(url)) { url = null; }
                    _body.Attachments.Add(new ImageAttachment
                    {
                        Payload = new PhotoAttachmentPayload
                        {
                            Token = token,
                            Url = url,
                            Photo_id = photoId
                        }
                    });
                    return this;
                }

                public MessageBuilder AddVideo(string? token = null)
                {
                    _body.Attachments.Add(new VideoAttachment
                    {
                        Payload = new VideoPayload { Token = token }
                    });
                    return this;
                }

                public MessageBuilder AddAudio(string? token = null)
                {
                    _body.Attachments.Add(new AudioAttachment
                    {
                        Payload = new AudioPayload { Token = token }
                    });
                    return this;
                }

                public MessageBuilder AddFile(string? token = null)
                {
                    _body.Attachments.Add(new FileAttachment
                    {
                        Payload = new FilePayload { Token = token }
                    });
                    return this;
                }

                public MessageBuilder AddSticker(string? code = null, string? url = null)
                {
                    _body.Attachments.Add(new StickerAttachment
                    {
                        Payload = new StickerPayload { Code = code, Url = url }
                    });
                    return this;
                }

                public MessageBuilder AddLocation(double lat, double lon)
                {
                    _body.Attachments.Add(new LocationAttachment
                    {
                        Latitude = lat,
                        Longitude = lon
                    });
                    return this;
                }

                public MessageBuilder AddContact(string name, string? contactId = null,
                                       string? vcfInfo = null, string? vcfPhone = null)
                {
                    _body.Attachments.Add(new ContactAttachment
                    {
                        Payload = new ContactPayload
                        {
                            Name = name,
                            ContactId = contactId,
                            VcfInfo = vcfInfo,
                            VcfPhone = vcfPhone
                        }
                    });
                    return this;
                }

                public MessageBuilder AddShare(string? token = null, string? url = null)
                {
                    _body.Attachments.Add(new ShareAttachment
                    {
                        Payload = new SharePayload { Token = token, Url = url }
                    });
                    return this;
                }

                public MessageBuilder AddButton(InlineButton button, bool newRow = false)
                {
                    if (_keyboard == null)
                        _keyboard = new List<List<InlineButton>> { new List<InlineButton>() };

                    // A new row is started only when the current row has buttons, so newRow on an
                    // empty row does not leave an empty row behind.
                    if (newRow && _keyboard.Last().Count > 0)
                        _keyboard.Add(new List<InlineButton>());

                    _keyboard.Last().Add(button);
                    return this;
                }

                /// <summary>
                /// With isRealBuil false the body is returned without the keyboard. The same body
                /// object is returned each time, not a copy.
                /// </summary>
                public MaxBotApi.Models.NewMessageBody Build(bool isRealBuil = true)
                {
                    if (isRealBuil)
                    {
                        if (_keyboard != null && !_body.Attachments.OfType<InlineKeyboardAttachment>().Any())
                        {
                            _body.Attachments.Add(new InlineKeyboardAttachment
                            {
                                Payload = new KeyboardPayload { Buttons = _keyboard }
                            });
                        }
                    }
                    return _body;
                }
            }
        }
        #endregion
        #region API object builders
        /// <summary>
        /// Создаёт MessageBuilder
        /// </summary>
        public MaxMessage.MessageBuilder CreateMessageBuilder(string text) =>
            MaxMessage.Create(text);

        /// <summary>
        /// Создаёт CallbackButton
        /// </summary>
        public CallbackButton CreateCallbackButton(string text, string payload) =>
            new CallbackButton { Text = text, Payload = payload };
        /// <summary>
        /// Создаёт LinkButton
        /// </summary>
        public LinkButton CreateLinkButton(string text, string url) =>
            new LinkButton { Text = text, Url = url };

        /// <summary>
        /// Создаёт GeoButton
        /// </summary>
        public GeoButton CreateGeoButton(string text) =>
            new GeoButton { Text = text, Quick = true };

        /// <summary>
        /// Создаёт ContactButton
        /// </summary>
        public ContactButton CreateContactButton(string text) =>
            new ContactButton { Text = text };

        /// <summary>
        /// Создаёт MessageButton
        /// </summary>
        public MessageButton CreateMessageButton(string text) =>
            new MessageButton { Text = text };

        /// <summary>
        /// Создаёт ClipboardButton
        /// </summary>
        public ClipboardButton CreateClipboardButton(string text, string payload) =>
            new ClipboardButton { Text = text, Payload = payload };

        /// <summary>
        /// Создаёт OpenAppButton
        /// </summary>
        public OpenAppButton CreateOpenAppButton(string text, string app, long contactId, string payload) =>
            new OpenAppButton
            {
                Text = text,
                WebApp = app,
                ContactId = contactId,
                Payload = payload
            };

        /// <summary>
        /// Добавляет фото в созданный builder
        /// </summary>
        public MaxMessage.MessageBuilder AddPhotoToBuilder(MaxMessage.MessageBuilder builder, string? token, string? url, long? photoId) =>
            builder.AddPhoto(token, url, photoId);

        /// <summary>
        /// Добавляет видеовложение в созданный builder
        /// </summary>
        public MaxMessage.MessageBuilder AddVideoToBuilder(MaxMessage.MessageBuilder builder, string? token = null) =>
            builder.AddVideo(token);

        /// <summary>
        /// Добавляет файловое вложение в созданный builder
        /// </summary>
        public MaxMessage.MessageBuilder AddFileToBuilder(MaxMessage.MessageBuilder builder, string? token = null) =>
            builder.AddFile(token);

        /// <summary>
        /// Добавляет вложение аудио в созданный builder
        /// </summary>
        public MaxMessage.MessageBuilder AddAudioToBuilder(MaxMessage.MessageBuilder builder, string? token = null) =>
            builder.AddAudio(token);

        /// <summary>
        /// Добавляет вложение геолокации в созданный builder
        /// </summary>
        public MaxMessage.MessageBuilder AddLocationToBuilder(MaxMessage.MessageBuilder builder, double lat, double lon) =>
            builder.AddLocation(lat, lon);

        /// <summary>
        /// Добавляет вложение контакта в созданный builder
        /// </summary>
        public MaxMessage.MessageBuilder AddContactToBuilder(MaxMessage.MessageBuilder builder, string name, string? contactId = null,
                                              string? vcfInfo = null, string? vcfPhone = null) =>
            builder.AddContact(name, contactId, vcfInfo, vcfPhone);

        /// <summary>
        /// Добавляет вложение на внешний ресурс в созданный builder
        /// </summary>
        public MaxMessage.MessageBuilder AddShareToBuilder(MaxMessage.MessageBuilder builder, string token, string? url = null) =>
            builder.AddShare(token, url);

        /// <summary>
        /// Добавляет вложение стикера в созданный builder
        /// </summary>
        public MaxMessage.MessageBuilder AddStickerToBuilder(MaxMessage.MessageBuilder builder, string code, string? url = null) =>
            builder.AddSticker(code, url);
        #endregion
        #endregion
    }
    #endregion
}
