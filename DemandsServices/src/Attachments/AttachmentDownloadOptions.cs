using Demands.Core.Model;
using Demands.Core.Model.Documents;
using Demands.Services.Templates;

namespace Demands.Services.Attachments;

/// <summary>How one attachment is downloaded (see <see cref="AttachmentDownloadOptionsBuilder"/>).</summary>
public class AttachmentDownloadOptions
{
    public Attachment Attachment { get; init; }

    /// <summary>The document the scratches and signatures are taken from.</summary>
    public Document Document { get; init; }

    public bool NeedInline { get; init; }

    public bool NeedScratch { get; init; }

    /// <summary>When not empty, only these of the published scratches are drawn.</summary>
    public List<Scratch> AppliedScratches { get; init; }

    public bool NeedVerify { get; init; }

    public bool AddConfidenceSheet { get; init; }

    public WatermarkText WatermarkText { get; init; }

    /// <summary>True when the file can be returned as downloaded: no scratches, verification or watermark to apply.</summary>
    public bool CanApplyOptions() => !NeedScratch && !NeedVerify && WatermarkText == null;
}
