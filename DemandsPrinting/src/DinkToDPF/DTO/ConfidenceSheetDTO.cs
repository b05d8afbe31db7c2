namespace Demands.Printing.DinkToDPF.DTO;

/// <summary>
/// The approval sheet attached to a verified copy of an attachment: who signed the document and
/// when, who made the copy, and which file (by name and hash) the sheet belongs to.
/// </summary>
public class ConfidenceSheetDTO
{
    public string Title { get; set; }

    /// <summary>The signed slots, earliest signature first.</summary>
    public SignatureSlotPrintDTO[] Signers { get; set; } = [];

    /// <summary>The employee who made the verified copy.</summary>
    public EmployeePrintDTO Witness { get; set; }

    public DateTime WitnessTime { get; set; }

    public string AttachmentName { get; set; }

    /// <summary>The file's hash, base64 in lower case.</summary>
    public string AttachmentHashCode { get; set; }
}
