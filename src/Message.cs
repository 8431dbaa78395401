using Newtonsoft.Json;

namespace MaxBotApi.Models
{
    /// <summary>
    /// Представляет сообщение, полученное ботом.
    /// </summary>
    public class Message
    {
        /// <summary>
        /// Объект пользователя, отправившего сообщение.
        /// </summary>
        [JsonProperty("sender")]
        public User Sender { get; set; }

        /// <summary>
        /// Объект получателя сообщения. Это может быть чат или конкретный пользователь.
        /// </summary>
        [JsonProperty("recipient")]
        public MessageRecipient Recipient { get; set; }

        /// <summary>
        /// Временная метка Unix для сообщения.
        /// </summary>
        [JsonProperty("timestamp")]
        public long Timestamp { get; set; }

        /// <summary>
        /// Объект цепочки сообщений (ссылка), содержащий информацию о пересланных или ответных сообщениях.
        /// </summary>
        [JsonProperty("link")]
        public LinkedMessage Link { get; set; }

        /// <summary>
        /// Полезная нагрузка (payload) сообщения, содержащая текст, вложения и разметку.
        /// </summary>
        [JsonProperty("body")]
        public MessageBody Body { get; set; }

        /// <summary>
        /// Объект статистики сообщения (например, количество просмотров или пересылок).
        /// </summary>
        [JsonProperty("stat")]
        public MessageStat Stat { get; set; }

        /// <summary>
        /// Публичная ссылка на сообщение.
        /// </summary>
        [JsonProperty("url")]
        public string Url { get; set; }
    }
}
