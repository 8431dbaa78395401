using Newtonsoft.Json;

namespace MaxBotApi.Models
{
    /// <summary>
    /// Обновление message_removed — сообщение удалено
    /// </summary>
    public class MessageRemovedUpdate : UpdateBase
    {
        /// <summary>
        /// Идентификатор удалённого сообщения.
        /// </summary>
        [JsonProperty("message_id")]
        public string MessageId { get; set; }

        /// <summary>
        /// Чат, где было сообщение.
        /// </summary>
        [JsonProperty("chat_id")]
        public long ChatId { get; set; }

        /// <summary>
        /// Пользователь, удаливший сообщение.
        /// </summary>
        [JsonProperty("user_id")]
        public long UserId { get; set; }
    }
}
