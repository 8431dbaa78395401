/*
 * Response wrappers for a list of messages and for a single message.
 */
using System.Collections.Generic;
using MaxBotApi.Models;
using Newtonsoft.Json;

namespace MaxBotApi.Models
{
    public class MessagesResponse
    {
        /// <summary>
        /// Список сообщений
        /// </summary>
        [JsonProperty("messages")]
        public List<Message> Messages { get; set; }
    }
    
    /// <summary>
    /// The singular JSON "message" object maps to the property named Messages, despite the plural
    /// name.
    /// </summary>
    public class MessageOneResponse
    {
        /// <summary>
        /// Сообщение
        /// </summary>
        [JsonProperty("message")]
        public Message Messages { get; set; }
    }
}
