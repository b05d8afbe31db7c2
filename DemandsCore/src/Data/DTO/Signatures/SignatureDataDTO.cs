/*
 * A given signature: its time, its signer profile in three fields, and a comment. It may also
 * carry a procuration, a scratch list and a digital signature.
 */
using Demands.Core.Model.Profiles;
using Demands.Core.Model.Signatures;

namespace Demands.Core.Data.DTO.Signatures;

public class SignatureDataDTO : EntityDataDTO
{
    public DateTime Time { get; set; }
    public string Comment { get; set; }
    public ProfileType SignerProfileType { get; set; }
    public Guid SignerProfileRealEmployeeId { get; set; }
    public Guid SignerProfileAppointmentId { get; set; }
    public Guid? ProcurationId { get; set; }
    public Guid? ScratchListId { get; set; }
    /// <summary>
    /// Held as the model's DigitalSignature type, not a data shape.
    /// </summary>
    public DigitalSignature Digital { get; set; }
}
