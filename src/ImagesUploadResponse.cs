using System.Collections.Generic;
using Newtonsoft.Json;

namespace MaxBotApi.Models
{
    /// <summary>
    /// Токен созданного изображения
    /// </summary>
    public class PhotoUploadInfo
    {
        /// <summary>
        /// Токен загруженного изображения. Это основное поле, которое нужно возвращать!
        /// </summary>
        [JsonProperty("token")]
        public string Token { get; set; }
    }

    /// <summary>
    /// Ответ после загрузки изображения
    /// </summary>
    public class ImageUploadResponse
    {
        /// <summary>
        /// Keyed by the server's photo name; GetEffectiveToken takes the first value.
        /// </summary>
        [JsonProperty("photos")]
        public Dictionary<string, PhotoUploadInfo> Photos { get; set; }
    }
}
