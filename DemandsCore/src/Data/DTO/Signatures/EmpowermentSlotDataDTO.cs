/*
 * An empowerment slot: the sender appointment, the command types it hands over, its scratch list
 * and state.
 */
using Demands.Core.Model.Signatures;

namespace Demands.Core.Data.DTO.Signatures;

public class EmpowermentSlotDataDTO : SignatureSlotDataDTO
{
    /// <summary>
    /// Appointment that sent the slot to its owner.
    /// </summary>
    public Guid SenderAppointmentId { get; set; }
    /// <summary>Command types by their resolver names.</summary>
    public List<string> DelegatedCommandsTypes { get; set; } = new();
    public ScratchListDataDTO ScratchList { get; set; }
    public EmpowermentState EmpowermentState { get; set; }
}
