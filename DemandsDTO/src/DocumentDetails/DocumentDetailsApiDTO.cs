using Demands.DTO.Signatures;

namespace Demands.DTO.DocumentDetails;

/// <summary>
/// A document with its approval, acquaintance and implementation sheets as the profile sees it.
/// </summary>
public class DocumentDetailsApiDTO : ApiDTO
{
    public DocumentApiDTO Document { get; set; }

    /// <summary>Blanks of the commands the profile may execute (their API DTOs).</summary>
    public List<object> Commands { get; set; } = new();

    public NoteStickerApiDTO NoteSticker { get; set; }

    public List<ApprovementSlotApiDTO> InnerApprovement { get; set; } = new();

    public List<ApprovementSlotApiDTO> OuterApprovement { get; set; } = new();

    public ApprovementSlotApiDTO RatifierApprovement { get; set; }

    public List<ApprovementSlotApiDTO> ReceiverApprovement { get; set; } = new();

    public List<AcquaintanceSlotApiDTO> Acquaintance { get; set; } = new();

    public List<ImplementationSlotApiDTO> Implementation { get; set; } = new();

    public List<ImplementationTaskApiDTO> ImplementationTasks { get; set; } = new();

    public List<ScratchListApiDTO> Scratches { get; set; } = new();
}
