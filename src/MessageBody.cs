using System.Collections.Generic;
using Newtonsoft.Json;

namespace MaxBotApi.Models
{
    /// <summary>
    /// Содержимое сообщения (payload).
    /// </summary>
    public class MessageBody
    {
        /// <summary>
        /// Идентификатор сообщения.
        /// </summary>
        [JsonProperty("mid")]
        public string Mid { get; set; }

        /// <summary>
        /// Порядковый номер сообщения в чате.
        /// </summary>
        [JsonProperty("seq")]
        public long? Seq { get; set; }

        /// <summary>
        /// Текст сообщения. Может отсутствовать, если есть только вложения.
        /// </summary>
        [JsonProperty("text")]
        public string Text { get; set; }

        /// <summary>
        /// Список вложений (файлы, фото, видео и т.д.).
        /// </summary>
        [JsonProperty("attachments")]
        public List<Attachment> Attachments { get; set; }

        /// <summary>
        /// Разметка текста (жирный шрифт, ссылки и т.д.).
        /// </summary>
        [JsonProperty("markup")]
        public List<Markup> Markup { get; set; }
    }
}
