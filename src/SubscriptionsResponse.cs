using System.Collections.Generic;
using Newtonsoft.Json;

namespace MaxBotApi.Models
{
    /// <summary>
    /// Ответ на запрос GET /subscriptions
    /// </summary>
    public class SubscriptionsResponse
    {
        /// <summary>
        /// Null when the field is missing from the response.
        /// </summary>
        [JsonProperty("subscriptions")]
        public List<Subscription> Subscriptions { get; set; }
    }
}
