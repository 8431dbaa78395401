using MaxBotApi.Models;
using Newtonsoft.Json;

namespace MaxBotApi.Models
{
    /// <summary>
    /// Запрос на прикрепление файла к сообщению неуправляемого бота.
    /// </summary>
    public class FileAttachmentRequest : Attachment
    {
        /// <summary>
        /// The only constructor requires a token, so a parameterless Populate cannot create this
        /// class; AttachmentConverter maps "file" to FileAttachment instead.
        /// </summary>
        public FileAttachmentRequest(string fileToken)
        {
            // A null token is stored as given; nothing is checked here.
            Payload = new FileAttachmentPayload { FileToken = fileToken};
        }

        /// <summary>
        /// Shares "file" with FileAttachment, which is the type used when reading.
        /// </summary>
        public override string Type => "file";

        /// <summary>
        /// Токен загруженного файла. Токен имеет формат base64.
        /// </summary>
        [JsonProperty("payload")]
        public FileAttachmentPayload Payload { get; set; }
    }
    
    /// <summary>
    /// Пейлоад вложения-файла
    /// </summary>
    public class FileAttachmentPayload
    {
        /// <summary>
        /// Токен загруженного файла. Токен имеет формат base64.
        /// </summary>
        [JsonProperty("file_token")]
        public string FileToken { get; set; }
    }
}
