using System.Collections.Generic;
using MaxBotApi.Models;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace MaxBotApi.Models
{
    /// <summary>
    /// Встроенная клавиатура (inline keyboard)
    /// </summary>
    public class InlineKeyboardAttachment : Attachment
    {
        /// <summary>
        /// Must match the "inline_keyboard" case in AttachmentConverter.
        /// </summary>
        public override string Type => "inline_keyboard";

        /// <summary>
        /// Данные клавиатуры
        /// </summary>
        [JsonProperty("payload")]
        public KeyboardPayload Payload { get; set; }
    }

    /// <summary>
    /// Клавиатура: матрица кнопок (строки × столбцы)
    /// </summary>
    public class KeyboardPayload
    {
        /// <summary>
        /// Ряды кнопок
        /// </summary>
        [JsonProperty("buttons")]
        public List<List<InlineButton>> Buttons { get; set; }
    }

    
}
