using MaxBotApi.Models;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace MaxBotApi.Models
{
    /// <summary>
    /// Кнопка для открытия веб-приложения или MAX Mini App
    /// </summary>
    public class OpenAppButton : InlineButton
    {
        /// <summary>
        /// Must match the "open_app" case in ButtonConverter. ContactId is a non-nullable long, so
        /// a missing value reads as 0.
        /// </summary>
        public override string Type => "open_app";

        /// <summary>
        /// Публичное имя (username) бота, к которому относится <code>открываемое приложение</code>
        /// </summary>
        [JsonProperty("web_app")]
        public string WebApp { get; set; }

        /// <summary>
        /// Идентификатор открываемого чата
        /// </summary>
        [JsonProperty("contact_id")]
        public long ContactId { get; set; }

        /// <summary>
        /// Параметр запуска, который будет передан боту
        /// </summary>
        [JsonProperty("payload")]
        public string Payload { get; set; }
    }
}
