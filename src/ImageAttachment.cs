using System;
using Newtonsoft.Json;

namespace MaxBotApi.Models
{
    /// <summary>
    /// Вложение изображения.
    /// </summary>
    public class ImageAttachment : Attachment
    {
        /// <summary>
        /// Тип вложения, который всегда "image".
        /// </summary>
        public override string Type => "image";

        /// <summary>
        /// Полезная нагрузка (payload) с данными изображения.
        /// </summary>
        [JsonProperty("payload")]
        public PhotoAttachmentPayload Payload { get; set; }
    }

    /// <summary>
    /// Представляет миниатюру изображения.
    /// </summary>
    public class Thumbnail
    {
        /// <summary>
        /// URL-адрес миниатюры.
        /// </summary>
        [JsonProperty("url")]
        public string Url { get; set; }
    }
}
