/*
 * Applies the same buffered pattern to inline buttons: "type" selects one of seven InlineButton
 * subclasses, which the serializer then populates. Unrecognized types deserialize to null, and
 * writing uses default serialization.
 */
using System;
using MaxBotApi.Models;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace MaxBotApi.Models
{
    public class ButtonConverter : JsonConverter
    {
        public override bool CanConvert(Type objectType) => typeof(InlineButton).IsAssignableFrom(objectType);

        public override object ReadJson(JsonReader reader, Type objectType,
            object existingValue, JsonSerializer serializer)
        {
            if (reader.TokenType == JsonToken.Null)
                return null;

            // The full object is loaded first so the discriminator can be read before any property
            // is bound.
            var jObject = JObject.Load(reader);
            var typeValue = jObject["type"]?.ToString();

            InlineButton btn;
            switch (typeValue)
            {
                case "callback":
                    btn = new CallbackButton();
                    break;
                case "link":
                    btn = new LinkButton();
                    break;
                case "request_geo_location":
                    btn = new GeoButton();
                    break;
                case "request_contact":
                    btn = new ContactButton();
                    break;
               case "open_app":
                    btn = new OpenAppButton();
                    break;
               case "message":
                    btn = new MessageButton();
                    break;
               case "clipboard":
                    btn = new ClipboardButton();
                    break;
                // For example, a button with type "chat" or with no type at all comes back as
                // null, so a keyboard row may hold null entries.
                default:
                    return null;
            }

            serializer.Populate(jObject.CreateReader(), btn);
            return btn;
        }

        /// <summary>
        /// WriteJson is never called while CanWrite is false.
        /// </summary>
        public override bool CanWrite => false;
        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
            => throw new NotSupportedException();
    }
}
