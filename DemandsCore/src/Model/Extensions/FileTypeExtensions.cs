namespace Demands.Core.Model.Extensions;

/// <summary>
/// File kinds of attachments, told by the extension of the file name. The string overloads take
/// either a file name or an extension (".pdf", "pdf"), in any letter case.
/// </summary>
public static class FileTypeExtensions
{
    private static readonly HashSet<string> ImageExtensions = [".jpg", ".jpeg", ".png", ".bmp", ".gif", ".tif", ".tiff"];
    private static readonly HashSet<string> TiffExtensions = [".tif", ".tiff"];
    private static readonly HashSet<string> WordExtensions = [".doc", ".docx", ".rtf", ".odt"];
    private static readonly HashSet<string> ExcelExtensions = [".xls", ".xlsx", ".ods"];
    private static readonly HashSet<string> EmailExtensions = [".eml", ".msg"];

    private static readonly Dictionary<string, string> ContentTypes = new()
    {
        [".pdf"] = "application/pdf",
        [".txt"] = "text/plain",
        [".xml"] = "application/xml",
        [".jpg"] = "image/jpeg",
        [".jpeg"] = "image/jpeg",
        [".png"] = "image/png",
        [".bmp"] = "image/bmp",
        [".gif"] = "image/gif",
        [".tif"] = "image/tiff",
        [".tiff"] = "image/tiff",
        [".doc"] = "application/msword",
        [".docx"] = "application/vnd.openxmlformats-officedocument.wordprocessingml.document",
        [".rtf"] = "application/rtf",
        [".odt"] = "application/vnd.oasis.opendocument.text",
        [".xls"] = "application/vnd.ms-excel",
        [".xlsx"] = "application/vnd.openxmlformats-officedocument.spreadsheetml.sheet",
        [".ods"] = "application/vnd.oasis.opendocument.spreadsheet",
        [".eml"] = "message/rfc822",
        [".msg"] = "application/vnd.ms-outlook",
        [".zip"] = "application/zip",
    };

    private const string DefaultContentType = "application/octet-stream";

    /// <summary>
    /// The lower-case extension with its dot; a value without a dot is taken as a bare extension.
    /// </summary>
    private static string NormalizeExtension(string fileNameOrExtension)
    {
        if (string.IsNullOrWhiteSpace(fileNameOrExtension))
        {
            return string.Empty;
        }

        var value = fileNameOrExtension.Trim();
        var extension = value.Contains('.') ? Path.GetExtension(value) : "." + value;
        return extension.ToLowerInvariant();
    }

    public static bool IsPdfDocument(this string fileNameOrExtension) => NormalizeExtension(fileNameOrExtension) == ".pdf";
    public static bool IsImage(this string fileNameOrExtension) => ImageExtensions.Contains(NormalizeExtension(fileNameOrExtension));
    public static bool IsTiff(this string fileNameOrExtension) => TiffExtensions.Contains(NormalizeExtension(fileNameOrExtension));
    public static bool IsTxt(this string fileNameOrExtension) => NormalizeExtension(fileNameOrExtension) == ".txt";
    public static bool IsXml(this string fileNameOrExtension) => NormalizeExtension(fileNameOrExtension) == ".xml";
    public static bool IsWordDocument(this string fileNameOrExtension) => WordExtensions.Contains(NormalizeExtension(fileNameOrExtension));
    public static bool IsExcelDocument(this string fileNameOrExtension) => ExcelExtensions.Contains(NormalizeExtension(fileNameOrExtension));
    public static bool IsEmail(this string fileNameOrExtension) => EmailExtensions.Contains(NormalizeExtension(fileNameOrExtension));

    public static string GetContentType(this string fileNameOrExtension) =>
        ContentTypes.GetValueOrDefault(NormalizeExtension(fileNameOrExtension), DefaultContentType);

    public static bool IsPdfDocument(this Attachment self) => self.FileName.IsPdfDocument();
    public static bool IsImage(this Attachment self) => self.FileName.IsImage();
    public static bool IsEmail(this Attachment self) => self.FileName.IsEmail();

    /// <summary>
    /// A file is a PDF when its name says so or when its content starts with the PDF signature, as
    /// stored content can be a PDF whatever the name.
    /// </summary>
    public static bool IsPdfDocument(this AttachmentFile self) => self.FileName.IsPdfDocument() || HasPdfSignature(self.FileStream);

    public static bool IsImage(this AttachmentFile self) => self.FileName.IsImage();
    public static bool IsTiff(this AttachmentFile self) => self.FileName.IsTiff();
    public static bool IsTxt(this AttachmentFile self) => self.FileName.IsTxt();
    public static bool IsXml(this AttachmentFile self) => self.FileName.IsXml();
    public static bool IsWordDocument(this AttachmentFile self) => self.FileName.IsWordDocument();
    public static bool IsExcelDocument(this AttachmentFile self) => self.FileName.IsExcelDocument();
    public static bool IsEmail(this AttachmentFile self) => self.FileName.IsEmail();

    /// <summary>The MIME type of the file, by its name; unknown kinds are sent as octet stream.</summary>
    public static string GetContentType(this AttachmentFile self) =>
        self.IsPdfDocument() ? ContentTypes[".pdf"] : self.FileName.GetContentType();

    /// <summary>
    /// Reads the first bytes of a seekable stream and puts the position back; a stream that cannot
    /// seek is not read, so it stays usable.
    /// </summary>
    private static bool HasPdfSignature(Stream stream)
    {
        if (stream is not { CanRead: true, CanSeek: true })
        {
            return false;
        }

        var position = stream.Position;
        try
        {
            stream.Position = 0;
            Span<byte> header = stackalloc byte[5];
            var read = stream.ReadAtLeast(header, header.Length, throwOnEndOfStream: false);
            return read == header.Length && header.SequenceEqual("%PDF-"u8);
        }
        finally
        {
            stream.Position = position;
        }
    }
}
