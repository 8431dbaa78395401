using Newtonsoft.Json;

namespace MaxBotApi.Models
{
    /// <summary>
    /// Обновление chat_title_changed — название чата изменено
    /// </summary>
    public class ChatTitleUpdate : UpdateBase
    {
        /// <summary>
        /// Идентификатор чата.
        /// </summary>
        [JsonProperty("chat_id")]
        public long ChatId { get; set; }

        /// <summary>
        /// Пользователь, изменивший название.
        /// </summary>
        [JsonProperty("user")]
        public User User { get; set; }

        /// <summary>
        /// Новое название.
        /// </summary>
        [JsonProperty("title")]
        public string Title { get; set; }
    }
}
