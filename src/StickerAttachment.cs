using Newtonsoft.Json;

namespace MaxBotApi.Models
{
    /// <summary>
    /// Вложение стикера.
    /// </summary>
    public class StickerAttachment : Attachment
    {
        /// <summary>
        /// Must match the "sticker" case in AttachmentConverter.
        /// </summary>
        public override string Type => "sticker";

        /// <summary>
        /// Полезная нагрузка с данными стикера.
        /// </summary>
        [JsonProperty("payload")]
        public StickerPayload Payload { get; set; }
    }

    /// <summary>
    /// Полезная нагрузка стикера.
    /// </summary>
    public class StickerPayload
    {
        /// <summary>
        /// Код стикера.
        /// </summary>
        [JsonProperty("code")]
        public string Code { get; set; }

        /// <summary>
        /// URL стикера.
        /// </summary>
        [JsonProperty("url")]
        public string Url { get; set; }
    }
}
