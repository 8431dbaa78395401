using MaxBotApi.Models;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace MaxBotApi.Models
{
    /// <summary>
    /// Кнопка с обратным вызовом
    /// </summary>
    public class CallbackButton : InlineButton
    {
        /// <summary>
        /// Must equal the "callback" case in ButtonConverter, or the button will not read back from
        /// JSON.
        /// </summary>
        public override string Type => "callback";

        /// <summary>
        /// Данные, передаваемые боту при нажатии
        /// </summary>
        [JsonProperty("payload")]
        public string Payload { get; set; }
    }
}
