namespace Demands.Printing.DinkToDPF.DTO;

/// <summary>
/// The approval sheet of a document as printed: the slot groups in the order the form shows them.
/// </summary>
public class DocumentPrintDTO
{
    public string Number { get; set; }

    public string Title { get; set; }

    public List<SignatureSlotPrintDTO> OuterApprovers { get; set; } = new();

    /// <summary>Null when the document has no ratifier.</summary>
    public SignatureSlotPrintDTO Ratifier { get; set; }

    public List<SignatureSlotPrintDTO> Receivers { get; set; } = new();

    /// <summary>Null when the document has no inner chief approval.</summary>
    public SignatureSlotPrintDTO InnerChief { get; set; }

    /// <summary>Inner employees' approvals, each preceded by its approved preapprovals.</summary>
    public List<SignatureSlotPrintDTO> InnerEmployees { get; set; } = new();
}
