using System.Collections.Generic;
using Newtonsoft.Json;

namespace MaxBotApi.Models
{
    /// <summary>
    /// Представляет полезную нагрузку для нового сообщения.
    /// </summary>
    public class NewMessageBody
    {
        /// <summary>
        /// Текст сообщения.
        /// </summary>
        [JsonProperty("text")]
        public string Text { get; set; }

        /// <summary>
        /// Список вложений (файлы, фото и т.д.).
        /// </summary>
        [JsonProperty("attachments")]
        public List<Attachment> Attachments { get; set; }

        /// <summary>
        /// Ссылка на другое сообщение (для ответа или пересылки).
        /// </summary>
        [JsonProperty("link")]
        public NewMessageLink Link { get; set; }

        /// <summary>
        /// Уведомлять ли пользователей о новом сообщении.
        /// </summary>
        [JsonProperty("notify")]
        public bool? Notify { get; set; } = true;

        /// <summary>
        /// Формат текста (например, "markdown" или "html").
        /// </summary>
        [JsonProperty("format")]
        public TextFormat? Format { get; set; }

        /// <summary>
        /// Конструктор по умолчанию.
        /// </summary>
        public NewMessageBody()
        {
        }

        /// <summary>
        /// Создает экземпляр класса с заданным текстом.
        /// </summary>
        /// <param name="text">Текст сообщения.</param>
        public NewMessageBody(string text)
        {
            // Format stays null here, leaving the text format unset.
            Text = text;
        }

        /// <summary>
        /// Создает экземпляр класса с заданным текстом и форматом.
        /// </summary>
        /// <param name="text">Текст сообщения.</param>
        /// <param name="format">Формат текста.</param>
        public NewMessageBody(string text, TextFormat format)
        {
            Text = text;
            // Notify keeps its default of true in every constructor.
            Format = format;
        }
    }
}
