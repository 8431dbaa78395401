using MaxBotApi.Models;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace MaxBotApi.Models
{
    /// <summary>
    /// Кнопка копирования в буфер обмена
    /// </summary>
    public class ClipboardButton : InlineButton
    {
        /// <summary>
        /// Must match the "clipboard" case in ButtonConverter, or the button will not read back
        /// from JSON.
        /// </summary>
        public override string Type => "clipboard";

        /// <summary>
        /// Текст для копирования
        /// </summary>
        [JsonProperty("payload")]
        public string Payload { get; set; }
    }
}
