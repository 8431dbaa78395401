using System.Collections.Generic;
using Newtonsoft.Json;

namespace MaxBotApi.Models
{
    /// <summary>
    /// Информация о результатах добавления участников в групповой чат.
    /// </summary>
    public class AddMembersResponse : ResponseBase
    {
        /// <summary>
        /// Ids of users who were not added; null when the server omits the field.
        /// </summary>
        [JsonProperty("failed_user_ids")]
        public List<long> FailedUserIds { get; set; }
        
        /// <summary>
        /// Reasons for the failures; null when the server omits the field.
        /// </summary>
        [JsonProperty("failed_user_details")]
        public List<FailedUserDetail> FailedUserDetails { get; set; }
    }
}
