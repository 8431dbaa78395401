using Newtonsoft.Json;

namespace MaxBotApi.Models
{
    /// <summary>
    /// Информация о получателе сообщения (чат или пользователь).
    /// </summary>
    public class MessageRecipient
    {
        /// <summary>
        /// Идентификатор чата. Если сообщение отправлено в чат.
        /// </summary>
        [JsonProperty("chat_id")]
        public long? ChatId { get; set; }

        /// <summary>
        /// Тип чата (например, "dialog", "chat", "channel").
        /// </summary>
        [JsonProperty("chat_type")]
        public string ChatType { get; set; }

        /// <summary>
        /// Идентификатор пользователя. Если сообщение отправлено конкретному пользователю (в диалоге).
        /// </summary>
        [JsonProperty("user_id")]
        public long? UserId { get; set; }
    }
}
