using Newtonsoft.Json;

namespace MaxBotApi.Models
{
    /// <summary>
    /// Обновление bot_started / bot_stopped — пользователь запустил или остановил бота
    /// </summary>
    public class BotStatusUpdate : UpdateBase
    {
        /// <summary>
        /// Идентификатор диалога.
        /// </summary>
        [JsonProperty("chat_id")]
        public long ChatId { get; set; }

        /// <summary>
        /// Пользователь.
        /// </summary>
        [JsonProperty("user")]
        public User User { get; set; }

        /// <summary>
        /// Параметр deep link (для bot_started).
        /// </summary>
        [JsonProperty("payload")]
        public string Payload { get; set; }

        /// <summary>
        /// Язык пользователя
        /// </summary>
        [JsonProperty("user_locale")]
        public string UserLocale { get; set; }
    }
}
