using Newtonsoft.Json;

namespace MaxBotApi.Models
{
    /// <summary>
    /// Вложение файла.
    /// </summary>
    public class FileAttachment : Attachment
    {
        /// <summary>
        /// Must match the "file" case in AttachmentConverter.
        /// </summary>
        public override string Type => "file";

        /// <summary>
        /// Полезная нагрузка с данными файла.
        /// </summary>
        [JsonProperty("payload")]
        public FilePayload Payload { get; set; }

        /// <summary>
        /// Имя файла.
        /// </summary>
        [JsonProperty("filename")]
        public string Filename { get; set; }

        /// <summary>
        /// Размер файла в байтах.
        /// </summary>
        [JsonProperty("size")]
        public long? Size { get; set; }
    }

    /// <summary>
    /// Полезная нагрузка файла.
    /// </summary>
    public class FilePayload
    {
        /// <summary>
        /// Токен файла.
        /// </summary>
        [JsonProperty("token")]
        public string Token { get; set; }

        /// <summary>
        /// URL файла.
        /// </summary>
        [JsonProperty("url")]
        public string Url { get; set; }
    }
}
