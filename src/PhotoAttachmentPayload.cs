using Newtonsoft.Json;

namespace MaxBotApi.Models
{
    /// <summary>
    /// Полезная нагрузка изображения.
    /// </summary>
    public class PhotoAttachmentPayload
    {
        /// <summary>
        /// Токен изображения.
        /// </summary>
        [JsonProperty("token")]
        public string Token { get; set; }

        /// <summary>
        /// URL изображения.
        /// </summary>
        [JsonProperty("url")]
        public string Url { get; set; }

        /// <summary>
        /// Идентификатор изображения.
        /// </summary>
        [JsonProperty("photo_id")]
        public long? Photo_id { get; set; }
    }
}
