using Newtonsoft.Json;

namespace MaxBotApi.Models
{
    /// <summary>
    /// Вложение видео.
    /// </summary>
    public class VideoAttachment : Attachment
    {
        /// <summary>
        /// Must match the "video" case in AttachmentConverter.
        /// </summary>
        public override string Type => "video";

        /// <summary>
        /// Полезная нагрузка с данными видео.
        /// </summary>
        [JsonProperty("payload")]
        public VideoPayload Payload { get; set; }

        /// <summary>
        /// Миниатюра видео.
        /// </summary>
        [JsonProperty("thumbnail")]
        public Thumbnail Thumbnail { get; set; }

        /// <summary>
        /// Ширина видео.
        /// </summary>
        [JsonProperty("width")]
        public int? Width { get; set; }

        /// <summary>
        /// Высота видео.
        /// </summary>
        [JsonProperty("height")]
        public int? Height { get; set; }

        /// <summary>
        /// Длительность видео в секундах.
        /// </summary>
        [JsonProperty("duration")]
        public int? Duration { get; set; }
    }

    /// <summary>
    /// Полезная нагрузка видео.
    /// </summary>
    public class VideoPayload
    {
        /// <summary>
        /// Токен видео.
        /// </summary>
        [JsonProperty("token")]
        public string Token { get; set; }

        /// <summary>
        /// URL видео.
        /// </summary>
        [JsonProperty("url")]
        public string Url { get; set; }
    }
}
