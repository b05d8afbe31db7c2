using Demands.Core.Model;

namespace Demands.Services.Attachments;

/// <summary>Converts attachment files of supported formats to PDF.</summary>
public interface IFileConverter
{
    /// <summary>Whether the file is a PDF already or of a format that can be converted to PDF.</summary>
    bool CanConvertToPdf(IAttachment file);

    /// <summary>The file as PDF; a PDF comes back as its own stream.</summary>
    Stream ConvertToPdf(AttachmentFile file);

    /// <summary>Extensions (with the dot) of the formats that can be converted to PDF.</summary>
    string[] GetConvertibleExtensions();
}
