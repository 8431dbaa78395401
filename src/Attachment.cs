using System;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace MaxBotApi.Models
{
    /// <summary>
    /// Преобразователь JSON для вложений.
    /// </summary>
    public class AttachmentConverter : JsonConverter
    {
        /// <summary>
        /// Matches Attachment and all its subclasses, so the attribute on the base class governs
        /// every derived type.
        /// </summary>
        public override bool CanConvert(Type objectType) => typeof(Attachment).IsAssignableFrom(objectType);

        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
        {
            if (reader.TokenType == JsonToken.Null) return null;

            var jObject = JObject.Load(reader);
            string type = jObject["type"]?.ToString();

            Attachment attachment;
            switch (type)
            {
                case "image":
                    attachment = new ImageAttachment();
                    break;
                case "audio":
                    attachment = new AudioAttachment();
                    break;
                // Types other than "image" and "audio" become null entries in the attachments
                // list, so callers must check for null.
                default:
                    // Для неизвестных типов
                    return null;
            }

            // Привязываем оставшиеся свойства к объекту
            using (var subReader = jObject.CreateReader())
            {
                // The "type" value is read only to pick the class. The other JSON fields are
                // filled onto the new instance.
                serializer.Populate(subReader, attachment);
            }

            return attachment;
        }

        public override bool CanWrite => false;
        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer) => throw new NotSupportedException();
    }

    /// <summary>
    /// Базовый класс для всех вложений (фото, видео, аудио и т.д.).
    /// </summary>
    [JsonConverter(typeof(AttachmentConverter))]
    public abstract class Attachment
    {
        /// <summary>
        /// Тип вложения.
        /// </summary>
        [JsonProperty("type")]
        public virtual string Type { get; set; }
    }
}
