/*
 * Reads polymorphic attachment JSON: the object is buffered, its "type" field picks a concrete
 * Attachment subclass, and the serializer fills that instance. Unknown or absent types give null
 * instead of throwing, and writing is left to default serialization.
 */
using System;
using MaxBotApi.Models;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace MaxBotApi.Models
{
    /// <summary>
    /// Кастомный конвертер для вложений
    /// </summary>
    public class AttachmentConverter : JsonConverter
    {
        /// <summary>
        /// Returns true for Attachment and every subclass, so the converter can serve lists and
        /// properties declared as the base type.
        /// </summary>
        public override bool CanConvert(Type objectType)
        {
            return typeof(Attachment).IsAssignableFrom(objectType);
        }

        public override object ReadJson(JsonReader reader, Type objectType,
            object existingValue, JsonSerializer serializer)
        {
            if (reader.TokenType == JsonToken.Null)
                return null;

            // Buffering the whole object lets "type" be read even when it is not the first
            // property.
            var jObject = JObject.Load(reader);
            // A missing "type" yields null, which matches no case below and ends in the default
            // branch.
            var typeValue = jObject["type"]?.ToString();

            Attachment attachment;
            switch (typeValue)
            {
                case "image":
                    attachment = new ImageAttachment();
                    break;
                case "video":
                    attachment = new VideoAttachment();
                    break;
                case "audio":
                    attachment = new AudioAttachment();
                    break;
                case "file":
                    attachment = new FileAttachment();
                    break;
                case "sticker":
                    attachment = new StickerAttachment();
                    break;
                case "contact":
                    attachment = new ContactAttachment();
                    break;
                case "inline_keyboard":
                    attachment = new InlineKeyboardAttachment();
                    break;
                case "share":
                    attachment = new ShareAttachment();
                    break;
                case "location":
                    attachment = new LocationAttachment();
                    break;
                default:
                    return null;
            }

            using (var jsonReader = jObject.CreateReader())
            {
                // Populate fills the already chosen instance, so no second converter lookup
                // happens for a type that CanConvert also accepts.
                serializer.Populate(jsonReader, attachment);
            }

            return attachment;
        }

        public override bool CanWrite => false;

        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
        {
            throw new NotSupportedException();
        }
    }
}
