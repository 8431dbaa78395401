/*
 * JSON models for a pinned message, a chat recipient, and a paged list of chat members.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace MaxBotApi.Models
{
    public class PinnedMessageResponse
    {
        [JsonProperty("message")]
        public NewMessage Message { get; set; }
    }

    /// <summary>
    /// Поле получателя в PUT /chats/{chatId}/pin
    /// </summary>
    public class NewRecipient
    {
        /// <summary>
        /// Both fields are plain values; ChatId stays 0 when the key is absent.
        /// </summary>
        [JsonProperty("chat_id")]
        public long ChatId { get; set; }
        
        [JsonProperty("chat_type")]
        public string ChatType { get; set; }
    }
    
    
    public class AdminResponse
    {
        [JsonProperty("members")]
        public List<ChatMember> Members { get; set; }

        /// <summary>
        /// Nullable, so a missing marker deserializes to null rather than 0.
        /// </summary>
        [JsonProperty("marker")]
        public long? Marker { get; set; }
    }
    
}
