using MaxBotApi.Models;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace MaxBotApi.Models
{
    /// <summary>
    /// Кнопка-ссылка
    /// </summary>
    public class LinkButton : InlineButton
    {
        /// <summary>
        /// Must match the "link" case in ButtonConverter; changing either side breaks reading.
        /// </summary>
        public override string Type => "link";

        /// <summary>
        /// URL для перехода
        /// </summary>
        [JsonProperty("url")]
        public string Url { get; set; }
    }
}
