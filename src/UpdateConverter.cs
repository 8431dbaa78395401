/*
 * Turns server update JSON into typed objects. It reads "update_type" from a buffered JObject,
 * creates the matching UpdateBase subclass, and lets the serializer fill it. Several event names
 * share one class, so the original name survives only in the populated UpdateType property.
 * Unknown names yield null.
 */
using System;
using MaxBotApi.Models;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace MaxBotApi.Models
{
    /// <summary>
    /// Кастомный конвертер для обновлений
    /// </summary>
    public class UpdateConverter : JsonConverter
    {
        /// <summary>
        /// True for UpdateBase and all its subclasses.
        /// </summary>
        public override bool CanConvert(Type objectType) => typeof(UpdateBase).IsAssignableFrom(objectType);

        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
        {
            if (reader.TokenType == JsonToken.Null)
                return null;

            var jObject = JObject.Load(reader);
            var updateType = jObject["update_type"]?.ToString();

            UpdateBase update;
            switch (updateType)
            {
                // Created and edited messages share MessageUpdate; for example, "message_edited"
                // produces a MessageUpdate whose UpdateType reads "message_edited" after Populate.
                case "message_created":
                case "message_edited":
                    update = new MessageUpdate();
                    break;
                case "message_callback":
                    update = new MessageCallbackUpdate();
                    break;
                case "message_removed":
                    update = new MessageRemovedUpdate();
                    break;
                // Four membership events map to ChatMemberUpdate, which reads chat id, user,
                // channel flag and an optional inviter or admin id.
                case "bot_added":
                case "bot_removed":
                case "user_added":
                case "user_removed":
                    update = new ChatMemberUpdate();
                    break;   
                case "dialog_muted":
                case "dialog_unmuted":
                case "dialog_cleared":
                case "dialog_removed":
                    update = new DialogStateUpdate();
                    break;
                case "bot_started":
                case "bot_stopped":
                    update = new BotStatusUpdate();
                    break;    
                case "chat_title_changed":
                    update = new ChatTitleUpdate();
                    break;
                default:
                    return null;
            }

            using (var jsonReader = jObject.CreateReader())
            {
                // Populate binds onto the chosen instance instead of deserializing a new one
                // through converter selection again.
                serializer.Populate(jsonReader, update);
            }

            return update;
        }

        public override bool CanWrite => false;
        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
            => throw new NotSupportedException();
    }
}
