using Newtonsoft.Json;

namespace MaxBotApi.Models
{
    /// <summary>
    /// Пересланное сообщение или сообщение, на которое дан ответ.
    /// </summary>
    public class LinkedMessage
    {
        /// <summary>
        /// Тип ссылки: "forward" или "reply".
        /// </summary>
        [JsonProperty("type")]
        public string Type { get; set; }

        /// <summary>
        /// Отправитель исходного сообщения.
        /// </summary>
        [JsonProperty("sender")]
        public User Sender { get; set; }

        /// <summary>
        /// Чат исходного сообщения.
        /// </summary>
        [JsonProperty("chat_id")]
        public long? ChatId { get; set; }

        /// <summary>
        /// Тело исходного сообщения.
        /// </summary>
        [JsonProperty("message")]
        public MessageBody Message { get; set; }
    }
}
