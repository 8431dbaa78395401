using System.Collections.Generic;
using System.Linq;

namespace MaxBotApi.Models
{
    /// <summary>
    /// Усреднённый результат загрузки изображения / видео / аудио / файла.
    /// Из него в <c>NewMessageBody.Attachments</c> подставляется <c>Attachment</c>.
    /// </summary>
    public class UploadResult
    {
        /// <summary>
        /// Selects which fields IsSuccess and GetEffectiveToken look at.
        /// </summary>
        public UploadFileType FileType { get; set; }

        /// <summary>
        /// Токен (audio, video, file, иногда image)
        /// </summary>
        public string Token { get; set; }

        /// <summary>
        /// Для файлов, возможно, fileId
        /// </summary>
        public long? FileId { get; set; }

        /// <summary>
        /// Для изображений — карта «имя_маленького_фото» → { token }.
        /// </summary>
        public Dictionary<string, PhotoUploadInfo> Photos { get; set; }

        /// <summary>
        /// Для video/audio при XML-ответе сервера (201) — token ещё не готов,
        /// но upload подтверждён. true означает, что загрузка подтверждена
        /// </summary>
        public bool? XmlUploadConfirmed { get; set; }

        /// <summary>
        /// Необработанный ответ сервера (на случай диагностики)
        /// </summary>
        public string RawResponse { get; set; }

        /// <summary>
        /// Эффективный токен для прикепления к сообщению.
        /// Для video/audio — из предзагрузки (preUploadToken), для остальных — серверный.
        /// </summary>
        public string GetEffectiveToken(string preUploadToken = null)
        {
            // For video and audio a non-empty pre-upload token overrides the server token.
            if ((FileType == UploadFileType.Video || FileType == UploadFileType.Audio)
                && !string.IsNullOrEmpty(preUploadToken))
            {
                return preUploadToken;
            }

            // For images the first dictionary entry wins; with several photos, which one comes
            // first is not specified.
            if (FileType == UploadFileType.Image && Photos != null && Photos.Count > 0)
            {
                // A null entry gives null instead of throwing.
                return Photos.Values.First()?.Token;
            }

            // Falls back to Token, which may be null, including for images with no photos.
            return Token;
        }

        /// <summary>
        /// Был ли upload успешным?
        /// </summary>
        public bool IsSuccess()
        {
            // A confirmed XML reply counts as success even without a token.
            if (FileType == UploadFileType.Video || FileType == UploadFileType.Audio)
                return XmlUploadConfirmed == true || !string.IsNullOrEmpty(Token);
            if (FileType == UploadFileType.Image)
                return (Photos != null && Photos.Count > 0) || !string.IsNullOrEmpty(Token);
            // Either a file id or a token is enough.
            if (FileType == UploadFileType.File)
                return FileId.HasValue || !string.IsNullOrEmpty(Token);
            // Any other file type is never successful.
            return false;
        }
    }
}
