namespace Demands.Core.Model;

/// <summary>
/// What a profile did with a document, as kept in the document access history.
/// </summary>
public enum DocumentAccessEvent
{
    /// <summary>The document card was opened.</summary>
    Open,

    /// <summary>The document was viewed (web).</summary>
    Viewed,

    /// <summary>The document was viewed in the mobile app.</summary>
    MOBILE_VIEW,

    /// <summary>The document was loaded into the editor.</summary>
    LoadForEdit,

    /// <summary>The document file was requested for download.</summary>
    Download,

    /// <summary>The document file was downloaded.</summary>
    Downloaded,

    /// <summary>An attachment was requested for download.</summary>
    DownloadAttachment,

    /// <summary>An attachment was downloaded.</summary>
    DownloadedAttachment,
}
