using MaxBotApi.Models;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace MaxBotApi.Models
{
    /// <summary>
    /// Кнопка запроса геолокации пользователя
    /// </summary>
    public class GeoButton : InlineButton
    {
        /// <summary>
        /// This discriminator must stay identical to the "request_geo_location" case in
        /// ButtonConverter.
        /// </summary>
        public override string Type => "request_geo_location";

        /// <summary>
        /// Если true — геолокация отправится без подтверждения пользователя
        /// </summary>
        [JsonProperty("quick")]
        public bool Quick { get; set; }
    }
}
