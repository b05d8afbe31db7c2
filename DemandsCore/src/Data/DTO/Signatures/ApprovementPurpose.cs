namespace Demands.Core.Data.DTO.Signatures;

/// <summary>
/// Legacy purpose of an approvement slot, kept by older documents; newer ones carry the purpose as text
/// in SlotPurpose.
/// </summary>
public enum ApprovementPurpose
{
    Ratification,
    ReceiverApproving,
    InnerEmployeeApproving,
    InnerChiefApproving,
    OuterApproving,
    WetRatification
}
