using Newtonsoft.Json;

namespace MaxBotApi.Models
{
    /// <summary>
    /// Информация о чате.
    /// </summary>
    public class Chat
    {
        /// <summary>
        /// Идентификатор чата.
        /// </summary>
        [JsonProperty("chat_id")]
        public long ChatId { get; set; }

        /// <summary>
        /// Тип чата ("chat", "channel", "dialog").
        /// </summary>
        [JsonProperty("type")]
        public string Type { get; set; }

        /// <summary>
        /// Статус чата ("active", "removed", "left", "closed").
        /// </summary>
        [JsonProperty("status")]
        public string Status { get; set; }

        /// <summary>
        /// Название чата; null для диалогов.
        /// </summary>
        [JsonProperty("title")]
        public string Title { get; set; }

        /// <summary>
        /// Иконка чата.
        /// </summary>
        [JsonProperty("icon")]
        public Image Icon { get; set; }

        /// <summary>
        /// Количество участников.
        /// </summary>
        [JsonProperty("participants_count")]
        public int? ParticipantsCount { get; set; }

        /// <summary>
        /// Описание чата.
        /// </summary>
        [JsonProperty("description")]
        public string Description { get; set; }
    }
}
