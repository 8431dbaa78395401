using System.Collections.Generic;
using Newtonsoft.Json;

namespace MaxBotApi.Models
{
    /// <summary>
    /// Информация об участнике чата.
    /// </summary>
    public class ChatMember : User
    {
        /// <summary>
        /// Время последнего посещения.
        /// </summary>
        [JsonProperty("last_access_time")]
        public long? LastAccessTime { get; set; }

        /// <summary>
        /// Владелец чата.
        /// </summary>
        [JsonProperty("is_owner")]
        public bool? IsOwner { get; set; }

        /// <summary>
        /// Является ли администратором чата.
        /// </summary>
        [JsonProperty("is_admin")]
        public bool? IsAdmin { get; set; }

        /// <summary>
        /// Время, когда участник присоединился к чату.
        /// </summary>
        [JsonProperty("join_time")]
        public long? JoinTime { get; set; }

        /// <summary>
        /// Права участника (для администраторов).
        /// </summary>
        [JsonProperty("permissions")]
        public List<string> Permissions { get; set; }
    }
}
