/*
 * Inline button with wire type "message"; it declares no properties beyond its base.
 */
using MaxBotApi.Models;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace MaxBotApi.Models
{
    /// <summary>
    /// Кнопка отправки сообщения
    /// </summary>
    public class MessageButton : InlineButton
    {
        public override string Type => "message";
    }
}
