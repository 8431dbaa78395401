using Newtonsoft.Json;

namespace MaxBotApi.Models
{
    /// <summary>
    /// Вложение-ссылка на внешний ресурс.
    /// </summary>
    public class ShareAttachment : Attachment
    {
        /// <summary>
        /// Must match the "share" case in AttachmentConverter.
        /// </summary>
        public override string Type => "share";

        /// <summary>
        /// Полезная нагрузка ссылки.
        /// </summary>
        [JsonProperty("payload")]
        public SharePayload Payload { get; set; }
    }

    /// <summary>
    /// Полезная нагрузка ссылки на внешний ресурс.
    /// </summary>
    public class SharePayload
    {
        /// <summary>
        /// Токен ссылки.
        /// </summary>
        [JsonProperty("token")]
        public string Token { get; set; }

        /// <summary>
        /// URL ресурса.
        /// </summary>
        [JsonProperty("url")]
        public string Url { get; set; }
    }
}
