namespace Demands.Services.Jobs;

/// <summary>The digital signatures of the document are to be upgraded with a timestamp (CAdES-T).</summary>
public class UpgradeDigitalSignatureJob : Job
{
    public UpgradeDigitalSignatureJob(Guid documentId)
    {
        DocumentId = documentId;
    }

    public Guid DocumentId { get; }
}
