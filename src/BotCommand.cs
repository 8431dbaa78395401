using Newtonsoft.Json;

namespace MaxBotApi.Models
{
    /// <summary>
    /// Команда бота.
    /// </summary>
    public class BotCommand
    {
        /// <summary>
        /// Название команды.
        /// </summary>
        [JsonProperty("name")]
        public string Name { get; set; }

        /// <summary>
        /// Описание команды (опционально).
        /// </summary>
        [JsonProperty("description")]
        public string Description { get; set; }
    }
}
