namespace Demands.Mobile.DTO;

/// <summary>
/// Файл.
/// </summary>
public class FileMobileDTO
{
    /// <summary>
    /// Бинарное содержимое.
    /// </summary>
    public byte[] Value { get; set; }

    /// <summary>
    /// Имя с <b>расширением</b>.
    /// </summary>
    public string Name { get; set; }

    /// <summary>
    /// The media type header value.
    /// </summary>
    public string MediaType { get; set; }

    /// <summary>
    /// Values are stored as passed, with no null or format checks.
    /// </summary>
    public FileMobileDTO(string name, string mediaType, byte[] value)
    {
        this.Name = name;
        this.MediaType = mediaType;
        this.Value = value;
    }
}
