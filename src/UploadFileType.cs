namespace MaxBotApi.Models
{
    /// <summary>
    /// Тип загружаемого файла (POST /uploads?type=...).
    /// </summary>
    public enum UploadFileType
    {
        Image,
        Video,
        Audio,
        File
    }
}
