namespace Demands.Services.Jobs;

/// <summary>The document changed and its search tokens must be indexed again.</summary>
public class DocumentTokensChangedJob : Job
{
    public DocumentTokensChangedJob(Guid documentId)
    {
        DocumentId = documentId;
    }

    public Guid DocumentId { get; }
}
