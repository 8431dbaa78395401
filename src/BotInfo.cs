using System.Collections.Generic;
using Newtonsoft.Json;

namespace MaxBotApi.Models
{
    /// <summary>
    /// Информация о команде бота.
    /// </summary>
    public class BotInfo : User
    {
        /// <summary>
        /// Список команд бота (опционально).
        /// </summary>
        [JsonProperty("commands")]
        public List<BotCommand> Commands { get; set; }
    }
}
