using Newtonsoft.Json;

namespace MaxBotApi.Models
{
    /// <summary>
    /// Изображение
    /// </summary>
    public class Image
    {
        /// <summary>
        /// HTTP-URL, по которому можно скачать изображение
        /// </summary>
        [JsonProperty("url")]
        public string Url { get; set; }
    }
}
