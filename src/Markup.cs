using System;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace MaxBotApi.Models
{
    /// <summary>
    /// Преобразует JSON-объект разметки в соответствующий объект класса Markup.
    /// </summary>
    public class MarkupConverter : JsonConverter
    {
        public override bool CanConvert(Type objectType) =>
            typeof(Markup).IsAssignableFrom(objectType);

        /// <summary>
        /// Chooses the concrete Markup subclass from the "type" field. An unknown or missing type
        /// becomes a null entry in the list, not an error.
        /// </summary>
        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
        {
            if (reader.TokenType == JsonToken.Null) return null;

            var jObject = JObject.Load(reader);
            string type = jObject["type"]?.ToString();

            Markup markup;
            switch (type)
            {
                case "link":
                    markup = new LinkMarkup();
                    break;
                case "user_mention":
                    markup = new UserMentionMarkup();
                    break;
                case "strong":
                case "emphasized":
                case "monospaced":
                case "strikethrough":
                case "underline":
                    markup = new SimpleMarkup();
                    break;
                default:
                    // Неизвестный тип разметки
                    return null;
            }

            // Populate fills the already-created instance. Calling Deserialize here would route
            // back into this converter, because CanConvert also accepts every subclass.
            using (var subReader = jObject.CreateReader())
            {
                serializer.Populate(subReader, markup);
            }

            return markup;
        }

        /// <summary>
        /// With CanWrite false, the serializer writes markup with its default contract and never
        /// calls WriteJson.
        /// </summary>
        public override bool CanWrite => false;
        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer) => throw new NotSupportedException();
    }

    /// <summary>
    /// Базовый класс для всех типов разметки текста.
    /// </summary>
    [JsonConverter(typeof(MarkupConverter))]
    public class Markup
    {
        /// <summary>
        /// Тип разметки (например, "strong", "emphasized").
        /// </summary>
        [JsonProperty("type")]
        public string Type { get; set; }

        /// <summary>
        /// Смещение в тексте (от 0 до длины текста).
        /// </summary>
        [JsonProperty("from")]
        public int From { get; set; }

        /// <summary>
        /// Длина участка, к которому применяется разметка.
        /// </summary>
        [JsonProperty("length")]
        public int Length { get; set; }
    }

    /// <summary>
    /// Представляет простую разметку текста (жирный, курсив, моноширинный и т.д.).
    /// </summary>
    public class SimpleMarkup : Markup
    {
        // Этот класс не содержит дополнительных полей,
        // он используется только для определения типа разметки.
    }

    /// <summary>
    /// Представляет разметку в виде ссылки.
    /// </summary>
    public class LinkMarkup : Markup
    {
        /// <summary>
        /// URL-адрес для ссылки.
        /// </summary>
        [JsonProperty("url")]
        public string Url { get; set; }
    }

    /// <summary>
    /// Представляет разметку для упоминания пользователя.
    /// </summary>
    public class UserMentionMarkup : Markup
    {
        /// <summary>
        /// Ссылка на профиль пользователя.
        /// </summary>
        [JsonProperty("user_link")]
        public string UserLink { get; set; }

        /// <summary>
        /// Идентификатор пользователя.
        /// </summary>
        [JsonProperty("user_id")]
        public long UserId { get; set; }
    }
}
