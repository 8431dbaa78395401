using Newtonsoft.Json;

namespace MaxBotApi.Models
{
    /// <summary>
    /// Подробная информация о видео (GET /videos/{videoToken}).
    /// </summary>
    public class VideoInfo
    {
        /// <summary>
        /// Токен видео.
        /// </summary>
        [JsonProperty("token")]
        public string Token { get; set; }

        /// <summary>
        /// Ссылки на видео разного качества.
        /// </summary>
        [JsonProperty("urls")]
        public VideoUrls Urls { get; set; }

        /// <summary>
        /// Миниатюра видео.
        /// </summary>
        [JsonProperty("thumbnail")]
        public PhotoAttachmentPayload Thumbnail { get; set; }

        /// <summary>
        /// Ширина видео.
        /// </summary>
        [JsonProperty("width")]
        public int Width { get; set; }

        /// <summary>
        /// Высота видео.
        /// </summary>
        [JsonProperty("height")]
        public int Height { get; set; }

        /// <summary>
        /// Длительность видео в секундах.
        /// </summary>
        [JsonProperty("duration")]
        public int Duration { get; set; }
    }
}
