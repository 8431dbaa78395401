using System.Collections.Generic;
using Newtonsoft.Json;

namespace MaxBotApi.Models
{
    /// <summary>
    /// Ответ на запрос участников чата.
    /// </summary>
    public class ChatMembersResponse
    {
        /// <summary>
        /// Список участников
        /// </summary>
        [JsonProperty("members")]
        public List<ChatMember> Members { get; set; }

        /// <summary>
        /// Указатель на следующую страницу данных. Отсутствует, если это конец списка.
        /// </summary>
        [JsonProperty("marker")]
        public long? Marker { get; set; }
    }
}
