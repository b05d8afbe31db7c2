using Demands.Core.Model;
using Demands.Core.Model.Documents;
using Demands.Services.Templates;

namespace Demands.Services.Attachments;

/// <summary>Collects how an attachment is to be downloaded; each call adds one processing step.</summary>
public class AttachmentDownloadOptionsBuilder
{
    private bool _inline;
    private Document _scratchDocument;
    private List<Scratch> _appliedScratches;
    private Document _verifiedDocument;
    private bool _addConfidenceSheet;
    private WatermarkText _watermark;

    /// <summary>As a PDF to show in the browser (other formats are converted).</summary>
    public AttachmentDownloadOptionsBuilder Inline()
    {
        _inline = true;
        return this;
    }

    /// <summary>
    /// With the document's published scratches drawn on it; only those also in
    /// <paramref name="appliedScratches"/> when that is given and not empty.
    /// </summary>
    public AttachmentDownloadOptionsBuilder Scratch(Document document, IEnumerable<Scratch> appliedScratches = null)
    {
        _scratchDocument = document ?? throw new ArgumentNullException(nameof(document));
        _appliedScratches = appliedScratches?.ToList();
        return this;
    }

    /// <summary>As a verified copy carrying the document's signatures, with the confidence sheet when asked.</summary>
    public AttachmentDownloadOptionsBuilder Verified(Document document, bool addConfidenceSheet)
    {
        _verifiedDocument = document ?? throw new ArgumentNullException(nameof(document));
        _addConfidenceSheet = addConfidenceSheet;
        return this;
    }

    public AttachmentDownloadOptionsBuilder Watermark(WatermarkText watermark)
    {
        _watermark = watermark;
        return this;
    }

    public AttachmentDownloadOptions Build(Attachment attachment) => new()
    {
        Attachment = attachment,
        Document = _verifiedDocument ?? _scratchDocument,
        NeedInline = _inline,
        NeedScratch = _scratchDocument != null,
        AppliedScratches = _appliedScratches,
        NeedVerify = _verifiedDocument != null,
        AddConfidenceSheet = _addConfidenceSheet,
        WatermarkText = _watermark
    };
}
