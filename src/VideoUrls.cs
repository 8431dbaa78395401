/*
 * Holds one URL string per video quality plus an HLS link; any quality absent from the JSON stays
 * null.
 */
using Newtonsoft.Json;

namespace MaxBotApi.Models
{
    /// <summary>
    /// Доступные качества видео
    /// </summary>
    public class VideoUrls
    {
        /// <summary>
        /// Property names drop the underscore, so mp4_1080 binds to Mp41080 only through this
        /// attribute.
        /// </summary>
        [JsonProperty("mp4_1080")]
        public string Mp41080 { get; set; }

        [JsonProperty("mp4_720")]
        public string Mp4720 { get; set; }

        [JsonProperty("mp4_480")]
        public string Mp4480 { get; set; }

        [JsonProperty("mp4_360")]
        public string Mp4360 { get; set; }

        [JsonProperty("mp4_240")]
        public string Mp4240 { get; set; }

        [JsonProperty("mp4_144")]
        public string Mp4144 { get; set; }

        [JsonProperty("hls")]
        public string Hls { get; set; }
    }
}
