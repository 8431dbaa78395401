using System;
using Newtonsoft.Json;

namespace MaxBotApi.Models
{
    /// <summary>
    /// Представляет встроенную кнопку в сообщении.
    /// </summary>
    [JsonConverter(typeof(ButtonConverter))]
    public abstract class InlineButton
    {
        /// <summary>
        /// Тип кнопки.
        /// </summary>
        [JsonProperty("type")]
        public abstract string Type { get; }

        /// <summary>
        /// Текст кнопки.
        /// </summary>
        [JsonProperty("text")]
        public string Text { get; set; }
    }
}
