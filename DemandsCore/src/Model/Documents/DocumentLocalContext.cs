using Demands.Core.Model.Signatures;

namespace Demands.Core.Model.Documents;

/// <summary>
/// How far one participant (appointment) of a document has got in each kind of work on it; null
/// where he takes no part. Indexed for document lists and statuses.
/// </summary>
public class DocumentLocalContext
{
    /// <summary>The document's state as this participant sees it, when it differs from the document's.</summary>
    public DocumentState? LocalState { get; set; }

    public AcquaintanceProgress? AcquaintanceProgress { get; set; }

    public PreapprovementProgress? PreapprovementProgress { get; set; }

    public ImplementationProgress? ImplementationProgress { get; set; }

    public EmpowermentProgress? CoordinationProgress { get; set; }
}
