using Newtonsoft.Json;

namespace MaxBotApi.Models
{
    /// <summary>
    /// Вложение геолокации; координаты лежат вне payload.
    /// </summary>
    public class LocationAttachment : Attachment
    {
        /// <summary>
        /// Must match the "location" case in AttachmentConverter.
        /// </summary>
        public override string Type => "location";

        /// <summary>
        /// Широта.
        /// </summary>
        [JsonProperty("latitude")]
        public double Latitude { get; set; }

        /// <summary>
        /// Долгота.
        /// </summary>
        [JsonProperty("longitude")]
        public double Longitude { get; set; }
    }
}
