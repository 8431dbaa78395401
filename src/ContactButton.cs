using MaxBotApi.Models;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace MaxBotApi.Models
{
    /// <summary>
    /// Кнопка запроса номера телефона пользователя
    /// </summary>
    public class ContactButton : InlineButton
    {
        /// <summary>
        /// Carries no fields of its own; the type string alone selects this class in
        /// ButtonConverter.
        /// </summary>
        public override string Type => "request_contact";
    }
}
