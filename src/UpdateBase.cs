using MaxBotApi;
using Newtonsoft.Json;

namespace MaxBotApi.Models
{
    /// <summary>
    /// Базовый класс для всех обновлений от сервера.
    /// </summary>
    [JsonConverter(typeof(UpdateConverter))]
    public abstract class UpdateBase
    {
        /// <summary>
        /// Тип обновления
        /// </summary>
        [JsonProperty("update_type")]
        public virtual string UpdateType { get; set; }

        /// <summary>
        /// Время события
        /// </summary>
        [JsonProperty("timestamp")]
        public long Timestamp { get; set; }
    }
    
    /// <summary>
    /// Обновление о новом или отредактированном сообщении
    /// </summary>
    public class Update : UpdateBase
    {
        /// <summary>
        /// Данные о колбэке (если это колбэк)
        /// </summary>
        [JsonProperty("callback")]
        public CallbackData Callback { get; set; }
        
        /// <summary>
        /// Само сообщение
        /// </summary>
        [JsonProperty("message")]
        public Message Message { get; set; }
        
        /// <summary>
        /// Язык пользователя
        /// </summary>
        [JsonProperty("user_locale")]
        public string UserLocale { get; set; }

    }

    /// <summary>
    /// Обновление message_created — пришло новое сообщение
    /// </summary>
    public class MessageUpdate : Update
    {
        // Наследует все поля от Update
        // (Message, Timestamp, UpdateType, Callback, UserLocale)
    }

    /// <summary>
    /// Обновление message_callback — обработчик нажатия inline-кнопки
    /// </summary>
    public class MessageCallbackUpdate : Update
    {
        // Наследует все поля от Update
        // (Message, Timestamp, UpdateType, Callback, UserLocale)
    }
    
    /// <summary>
    /// Обновление member_added / member_removed — участники
    /// </summary>
    public class ChatMemberUpdate : UpdateBase
    {
        /// <summary>
        /// Zero when the field is absent, since the property is a non-nullable long.
        /// </summary>
        [JsonProperty("chat_id")]
        public long ChatId { get; set; }

        [JsonProperty("user")]
        public User User { get; set; }

        [JsonProperty("is_channel")]
        public bool IsChannel { get; set; }

        /// <summary>
        /// Null when absent; separate from AdminId, and both may be null.
        /// </summary>
        [JsonProperty("inviter_id")]
        public long? InviterId { get; set; }

        [JsonProperty("admin_id")]
        public long? AdminId { get; set; }
    }

    /// <summary>
    /// Обновление dialog_muted / dialog_unmuted — статус диалога
    /// </summary>
    public class DialogStateUpdate : UpdateBase
    {
        /// <summary>
        /// Zero when absent, since the property is a non-nullable long.
        /// </summary>
        [JsonProperty("chat_id")]
        public long ChatId { get; set; }

        [JsonProperty("user")]
        public User User { get; set; }

        /// <summary>
        /// Если замьютил — время окончания мьюта (UTC)
        /// </summary>
        [JsonProperty("muted_until")]
        public long? MutedUntil { get; set; }

        /// <summary>
        /// Язык пользователя
        /// </summary>
        [JsonProperty("user_locale")]
        public string UserLocale { get; set; }
    }
    
}
