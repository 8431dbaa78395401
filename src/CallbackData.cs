using Newtonsoft.Json;

namespace MaxBotApi.Models
{
    /// <summary>
    /// Данные нажатия callback-кнопки.
    /// </summary>
    public class CallbackData
    {
        /// <summary>
        /// Время нажатия (Unix, мс).
        /// </summary>
        [JsonProperty("timestamp")]
        public long Timestamp { get; set; }

        /// <summary>
        /// Идентификатор колбэка для ответа через POST /answers.
        /// </summary>
        [JsonProperty("callback_id")]
        public string CallbackId { get; set; }

        /// <summary>
        /// Payload нажатой кнопки.
        /// </summary>
        [JsonProperty("payload")]
        public string Payload { get; set; }

        /// <summary>
        /// Пользователь, нажавший кнопку.
        /// </summary>
        [JsonProperty("user")]
        public User User { get; set; }
    }
}
