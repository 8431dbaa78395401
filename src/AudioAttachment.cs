using System;
using Newtonsoft.Json;

namespace MaxBotApi.Models
{
    /// <summary>
    /// Вложение аудио.
    /// </summary>
    public class AudioAttachment : Attachment
    {
        /// <summary>
        /// Тип вложения, который всегда "audio".
        /// </summary>
        public override string Type => "audio";

        /// <summary>
        /// Полезная нагрузка (payload) с данными аудио.
        /// </summary>
        [JsonProperty("payload")]
        public AudioPayload Payload { get; set; }

        /// <summary>
        /// Текст, полученный в результате распознавания речи (если доступно).
        /// </summary>
        [JsonProperty("transcription")]
        public string Transcription { get; set; }
    }
}
