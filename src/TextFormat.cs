using System.Runtime.Serialization;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace MaxBotApi.Models
{
    /// <summary>
    /// Формат текста сообщения; пишется как "markdown" или "html".
    /// </summary>
    [JsonConverter(typeof(StringEnumConverter))]
    public enum TextFormat
    {
        [EnumMember(Value = "markdown")]
        Markdown,

        [EnumMember(Value = "html")]
        Html
    }
}
