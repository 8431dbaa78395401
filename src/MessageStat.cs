using Newtonsoft.Json;

namespace MaxBotApi.Models
{
    /// <summary>
    /// Статистика сообщения.
    /// </summary>
    public class MessageStat
    {
        /// <summary>
        /// Кол-во просмотров сообщения.
        /// </summary>
        [JsonProperty("views")]
        public int Views { get; set; }

        /// <summary>
        /// Кол-во пересылок сообщения.
        /// </summary>
        [JsonProperty("forwards")]
        public int Forwards { get; set; }
    }
}
