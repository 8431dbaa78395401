using Newtonsoft.Json;

namespace MaxBotApi.Models
{
    /// <summary>
    /// Пользователь MAX.
    /// </summary>
    public class User
    {
        /// <summary>
        /// Идентификатор пользователя.
        /// </summary>
        [JsonProperty("user_id")]
        public long Id { get; set; }

        /// <summary>
        /// Имя пользователя.
        /// </summary>
        [JsonProperty("first_name")]
        public string FirstName { get; set; }

        /// <summary>
        /// Фамилия пользователя (может отсутствовать).
        /// </summary>
        [JsonProperty("last_name")]
        public string LastName { get; set; }

        /// <summary>
        /// Публичное имя (username); null, если его нет.
        /// </summary>
        [JsonProperty("username")]
        public string Username { get; set; }

        /// <summary>
        /// Является ли пользователь ботом.
        /// </summary>
        [JsonProperty("is_bot")]
        public bool IsBot { get; set; }
    }

    /// <summary>
    /// Информация о MAX-пользователе из вложения контакта.
    /// </summary>
    public class ContactMaxInfo : User
    {
    }
}
