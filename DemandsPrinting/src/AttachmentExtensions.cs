namespace Demands.Printing;

/// <summary>
/// File extensions (lower case, with the dot) of the attachment formats the printing services
/// read, by kind; the same kinds as the model's file type checks.
/// </summary>
public static class AttachmentExtensions
{
    public static readonly string[] WordExtensions = [".doc", ".docx", ".rtf", ".odt"];

    public static readonly string[] ExcelExtensions = [".xls", ".xlsx", ".ods"];

    public static readonly string[] ImageExtensions = [".jpg", ".jpeg", ".png", ".bmp", ".gif", ".tif", ".tiff"];

    public static readonly string[] TextExtensions = [".txt"];

    public static readonly string[] XmlExtensions = [".xml"];
}
