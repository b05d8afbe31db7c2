namespace Demands.Core.Data.DTO.Changes;

/// <summary>
/// Stores a declension correction, replacing the one with the same nominative form.
/// </summary>
public class SaveDeclensionCorrectionChange : IChange
{
    public DeclensionCorrectionDataDTO DeclensionCorrection { get; set; }
}
