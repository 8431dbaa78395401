using Newtonsoft.Json;

namespace MaxBotApi.Models
{
    /// <summary>
    /// Результат простого запроса (SimpleQueryResult).
    /// </summary>
    public class ResponseBase
    {
        /// <summary>
        /// Успешен ли запрос.
        /// </summary>
        [JsonProperty("success")]
        public bool Success { get; set; }

        /// <summary>
        /// Сообщение сервера, если запрос не удался.
        /// </summary>
        [JsonProperty("message")]
        public string Message { get; set; }
    }
}
