using MaxBotApi.Models;
using Newtonsoft.Json;

namespace MaxBotApi.Models
{
    /// <summary>
    /// Модель для изменения inline-кнопок в сообщении.
    /// </summary>
    public class InlineButtonsRequest
    {
        /// <summary>
        /// Объект сообщения с кнопками
        /// </summary>
        [JsonProperty("message", NullValueHandling = NullValueHandling.Ignore)]
        public NewMessageBody Message { get; set; }
        
        /// <summary>
        /// Уведомление
        /// </summary>
        [JsonProperty("notification", NullValueHandling = NullValueHandling.Ignore)]
        public string Notification { get; set; }

        // ========== ВАЛИДАЦИЯ ==========

        /// <summary>
        /// Проверка корректности запроса.
        /// </summary>
        public bool IsValid()
        {
            // Valid when at least one is set; an empty notification string does not count.
            return Message != null || !string.IsNullOrEmpty(Notification);
        }
    }
}
