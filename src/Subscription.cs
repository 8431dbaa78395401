using System.Collections.Generic;
using Newtonsoft.Json;

namespace MaxBotApi.Models
{
    /// <summary>
    /// Подписка на обновления через webhook.
    /// </summary>
    public class Subscription
    {
        /// <summary>
        /// URL webhook.
        /// </summary>
        [JsonProperty("url")]
        public string Url { get; set; }

        /// <summary>
        /// Время создания подписки (Unix, мс).
        /// </summary>
        [JsonProperty("time")]
        public long Time { get; set; }

        /// <summary>
        /// Типы обновлений; null означает все.
        /// </summary>
        [JsonProperty("update_types")]
        public List<string> UpdateTypes { get; set; }
    }
}
