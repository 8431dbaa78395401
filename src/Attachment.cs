using System;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace MaxBotApi.Models
{
    /// <summary>
    /// Базовый класс для всех вложений (фото, видео, аудио и т.д.).
    /// </summary>
    [JsonConverter(typeof(AttachmentConverter))]
    public abstract class Attachment
    {
        /// <summary>
        /// Тип вложения.
        /// </summary>
        [JsonProperty("type")]
        public virtual string Type { get; set; }
    }
}
