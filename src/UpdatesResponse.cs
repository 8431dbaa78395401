using System.Collections.Generic;
using System.Linq;
using MaxBotApi.Models;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace MaxBotApi.Models
{
    /// <summary>
    /// Ответ на запрос обновлений GET /updates
    /// </summary>
    public class UpdatesResponse
    {
        /// <summary>
        /// Список обновлений
        /// </summary>
        [JsonProperty("updates")]
        public List<Update> Updates { get; set; }

        /// <summary>
        /// Указатель на следующую страницу данных. Отсутствует, если это конец списка.
        /// </summary>
        [JsonProperty("marker")]
        public long? Marker { get; set; }

        // ========== УДОБНЫЕ МЕТОДЫ ДЛЯ БОТА ==========

        /// <summary>
        /// Текст сообщения
        /// </summary>
        public string Text => Updates.Count > 0 ? Updates[0]?.Message.Body.Text : "";

        /// <summary>
        /// Есть ли вложения
        /// </summary>
        public bool IsFile => Updates.Count > 0 && Updates[0]?.Message.Body.Attachments?.Any() == true;

        ///<summary>
        ///Список вложений
        ///</summary>
        public List<Attachment> Attachments => Updates.Count > 0 ? Updates[0]?.Message.Body.Attachments : null;

        /// <summary>
        /// ID чата
        /// </summary>
        public string ChatId => Updates.Count > 0 ? Updates[0]?.Message.Recipient.ChatId.ToString() : "";
        
        /// <summary>
        /// ID юзера
        /// </summary>
        public string UserId => Updates.Count > 0 ? Updates[0]?.Message.Recipient.UserId.ToString() : "";

        /// <summary>
        /// Username или имя отправителя
        /// </summary>
        public string From
        {
            // Only the first update is used; the other updates in the batch are ignored.
            get
            {
                // An empty list gives "", but a null Updates throws, as do the other helpers.
                if (Updates.Count == 0) return "";
                // A null Message or Sender is not guarded and throws NullReferenceException.
                if (!string.IsNullOrEmpty(Updates[0]?.Message.Sender.Username))
                    return Updates[0].Message.Sender.Username;
                // Names joined and trimmed, e.g. "Ann" and null give "Ann".
                return (FromFirstName + " " + FromLastName).Trim();
            }
        }

        /// <summary>
        /// user_id отправителя
        /// </summary>
        public string FromId => Updates.Count > 0 ? Updates[0]?.Message.Sender.Id.ToString() : "";

        /// <summary>
        /// Фамилия
        /// </summary>
        public string FromLastName => Updates.Count > 0 ? Updates[0]?.Message.Sender.LastName : "";

        /// <summary>
        /// Имя
        /// </summary>
        public string FromFirstName => Updates.Count > 0 ? Updates[0]?.Message.Sender.FirstName : "";
    }
}
