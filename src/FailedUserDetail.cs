using System.Collections.Generic;
using Newtonsoft.Json;

namespace MaxBotApi.Models
{
    /// <summary>
    /// Причина, по которой пользователи не были добавлены в чат.
    /// </summary>
    public class FailedUserDetail
    {
        /// <summary>
        /// Код ошибки, например "add.participant.not.found".
        /// </summary>
        [JsonProperty("error_code")]
        public string ErrorCode { get; set; }

        /// <summary>
        /// Пользователи с этой ошибкой.
        /// </summary>
        [JsonProperty("user_ids")]
        public List<long> UserIds { get; set; }
    }
}
