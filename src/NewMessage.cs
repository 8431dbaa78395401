using Newtonsoft.Json;

namespace MaxBotApi.Models
{
    /// <summary>
    /// Закреплённое сообщение.
    /// </summary>
    public class NewMessage
    {
        /// <summary>
        /// Отправитель сообщения.
        /// </summary>
        [JsonProperty("sender")]
        public User Sender { get; set; }

        /// <summary>
        /// Получатель сообщения.
        /// </summary>
        [JsonProperty("recipient")]
        public NewRecipient Recipient { get; set; }

        /// <summary>
        /// Время сообщения (Unix, мс).
        /// </summary>
        [JsonProperty("timestamp")]
        public long Timestamp { get; set; }

        /// <summary>
        /// Тело сообщения.
        /// </summary>
        [JsonProperty("body")]
        public MessageBody Body { get; set; }
    }
}
