using Newtonsoft.Json;

namespace MaxBotApi.Models
{
    /// <summary>
    /// Полезная нагрузка аудио.
    /// </summary>
    public class AudioPayload
    {
        /// <summary>
        /// Токен аудио.
        /// </summary>
        [JsonProperty("token")]
        public string Token { get; set; }

        /// <summary>
        /// URL аудио.
        /// </summary>
        [JsonProperty("url")]
        public string Url { get; set; }
    }
}
