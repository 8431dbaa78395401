using System;
using System.Collections.Generic;
using MaxBotApi.Models;

namespace MaxBotApi.Interfaces
{
    /// <summary>
    /// Synchronous calls of the MAX Bot API that MaxBotMessenger wraps; each one throws on a failed
    /// call, and MaxBotMessenger turns the exception into an error result.
    /// </summary>
    public interface IMaxBotClient
    {
        /// <summary>GET /me</summary>
        BotInfo GetBotInfo();

        /// <summary>GET /chats</summary>
        ChatsResponse GetChats(int count, long? marker);

        /// <summary>GET /chats/{chatId}</summary>
        Chat GetChatById(long chatId);

        /// <summary>PATCH /chats/{chatId}</summary>
        Chat UpdateChat(long chatId, string? title, string? pin, bool? notify);

        /// <summary>DELETE /chats/{chatId}</summary>
        ResponseBase DeleteChat(long chatId);

        /// <summary>POST /chats/{chatId}/actions</summary>
        ResponseBase SendChatAction(long chatId, string action);

        /// <summary>GET /chats/{chatId}/pin</summary>
        PinnedMessageResponse GetPinnedMessage(long chatId);

        /// <summary>PUT /chats/{chatId}/pin</summary>
        ResponseBase PinMessage(long chatId, string messageId, bool notify);

        /// <summary>DELETE /chats/{chatId}/pin</summary>
        ResponseBase UnpinMessage(long chatId);

        /// <summary>GET /chats/{chatId}/members/me</summary>
        ChatMember GetBotMembership(long chatId);

        /// <summary>DELETE /chats/{chatId}/members/me</summary>
        ResponseBase RemoveBotFrom(long chatId);

        /// <summary>GET /chats/{chatId}/members/admins</summary>
        AdminResponse GetChatAdmins(long chatId);

        /// <summary>POST /chats/{chatId}/members/admins</summary>
        ResponseBase AddChatAdmin(long chatId, long userId, List<string> permissions);

        /// <summary>DELETE /chats/{chatId}/members/admins/{userId}</summary>
        ResponseBase RemoveChatAdmin(long chatId, long userId);

        /// <summary>GET /chats/{chatId}/members</summary>
        ChatMembersResponse GetChatMembers(long chatId, List<long>? userIds, int count, long? marker);

        /// <summary>POST /chats/{chatId}/members</summary>
        AddMembersResponse AddChatMember(long chatId, List<long> userIds);

        /// <summary>DELETE /chats/{chatId}/members</summary>
        ResponseBase RemoveChatMembers(long chatId, long userId, bool block);

        /// <summary>POST /uploads, then the file to the upload url; returns the token to attach.</summary>
        string SimpleUploadFile(string filePath, UploadFileType fileType, int maxRetries);

        /// <summary>GET /messages?message_ids=...</summary>
        MessagesResponse GetMessagesByIds(string messageIds);

        /// <summary>GET /messages?chat_id=...</summary>
        MessagesResponse GetMessagesByPeriod(long chatId, DateTime? start, DateTime? end, int count);

        /// <summary>POST /messages?user_id=...</summary>
        MessageOneResponse SendMessageToUser(long userId, NewMessageBody body);

        /// <summary>POST /messages?chat_id=...</summary>
        MessageOneResponse SendMessageToChat(long chatId, NewMessageBody body);

        /// <summary>PUT /messages?message_id=...</summary>
        ResponseBase EditMessage(string messageId, string? text, NewMessageBody? body);

        /// <summary>DELETE /messages?message_id=...</summary>
        ResponseBase DeleteMessage(string messageId);

        /// <summary>GET /videos/{videoToken}</summary>
        VideoInfo GetVideoInfo(string videoToken);

        /// <summary>POST /answers?callback_id=...</summary>
        ResponseBase SendInlineButtonsAnswer(string callbackId, NewMessageBody? message, string? notification);

        /// <summary>GET /updates (long poll)</summary>
        UpdatesResponse WaitForMessage(int timeoutSeconds, long? marker, int count, bool isOnlyDialogs);

        /// <summary>Saves the attachments of the first update; returns the saved paths joined by '|'.</summary>
        string DownloadAttachments(string path, UpdatesResponse response, int timeout);
    }
}
