using System.Collections.Generic;
using Newtonsoft.Json;

namespace MaxBotApi.Models
{
    /// <summary>
    /// Null Marker means the last page has been reached; pass a non-null one back to get the next
    /// page.
    /// </summary>
    public class ChatsResponse
    {
        /// <summary>
        /// Список чатов
        /// </summary>
        [JsonProperty("chats")]
        public List<Chat> Chats { get; set; }

        /// <summary>
        /// Указатель на следующую страницу данных. Отсутствует, если это конец списка.
        /// </summary>
        [JsonProperty("marker")]
        public long? Marker { get; set; }
    }
}
