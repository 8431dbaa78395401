using MaxBotApi.Models;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace MaxBotApi.Models
{
    /// <summary>
    /// Вложение контакта
    /// </summary>
    public class ContactAttachment : Attachment
    {
        /// <summary>
        /// Тип вложения — "contact"
        /// </summary>
        public override string Type => "contact";

        /// <summary>
        /// Данные о контакте
        /// </summary>
        [JsonProperty("payload")]
        public ContactPayload Payload { get; set; }
    }

    /// <summary>
    /// Данные контакта (ContactAttachmentPayload)
    /// </summary>
    public class ContactPayload
    {
        /// <summary>
        /// Display name of the contact as sent by the server; may be absent.
        /// </summary>
        [JsonProperty("name")]
        public string Name { get; set; }

        /// <summary>
        /// Kept as a string, so the identifier is not parsed or range-checked here.
        /// </summary>
        [JsonProperty("contact_id")]
        public string ContactId { get; set; }

        /// <summary>
        /// Raw contact card text; it is passed through unparsed.
        /// </summary>
        [JsonProperty("vcf_info")]
        public string VcfInfo { get; set; }

        /// <summary>
        /// Phone taken from the contact card, as a plain string.
        /// </summary>
        [JsonProperty("vcf_phone")]
        public string VcfPhone { get; set; }

        /// <summary>
        /// Информация о MAX-пользователе
        /// </summary>
        [JsonProperty("max_info")]
        public ContactMaxInfo MaxInfo { get; set; }
    }
}
