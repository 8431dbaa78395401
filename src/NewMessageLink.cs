using Newtonsoft.Json;

namespace MaxBotApi.Models
{
    /// <summary>
    /// Ссылка на сообщение при отправке (ответ или пересылка).
    /// </summary>
    public class NewMessageLink
    {
        /// <summary>
        /// Тип ссылки: "forward" или "reply".
        /// </summary>
        [JsonProperty("type")]
        public string Type { get; set; }

        /// <summary>
        /// Идентификатор сообщения, на которое ссылаемся.
        /// </summary>
        [JsonProperty("mid")]
        public string Mid { get; set; }
    }
}
