namespace Demands.Core.Model.Documents;

/// <summary>A document that carries a scan of its signed paper copy.</summary>
public interface IHaveScannedDocument
{
    /// <summary>Null while no scan has been attached.</summary>
    Attachment ScannedDocument { get; }
}
