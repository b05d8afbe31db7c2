using Demands.Mobile.DTO.Signatures;
using Demands.Mobile.DTO.Signatures.Approvements;
using System.Collections.Generic;
using System.Linq;

namespace Demands.Mobile.Extensions;

public static class ApprovementExtensions
{

    /// <summary>
    /// Согласование "варианты внутреннего согласования"
    /// </summary>
    public static List<ApprovementSlotMobileDTO> GetInnerApprovingSlot(this IEnumerable<ApprovementSlotMobileDTO> slots)
        => slots.GetSlotByPurpose("InnerEmployeeApproving").ToApprovement();

    /// <summary>
    /// Согласование "варианты внутреннего согласования для руководителя"
    /// </summary>
    public static ApprovementSlotMobileDTO GetInnerChiefApprovingSlot(this IEnumerable<ApprovementSlotMobileDTO> slots)
        => slots.GetSlotByPurpose("InnerChiefApproving").ToApprovement().SingleOrDefault();

    /// <summary>
    /// Согласование "варианты внешнего согласования"
    /// </summary>
    public static List<ApprovementSlotMobileDTO> GetOuterApprovingSlot(this IEnumerable<ApprovementSlotMobileDTO> slots)
        => slots.GetSlotByPurpose("OuterApproving").ToApprovement();

    /// <summary>
    /// Согласование "варианты согласования получателя"
    /// </summary>
    public static List<ApprovementSlotMobileDTO> GetReceiverApprovingSlot(this IEnumerable<ApprovementSlotMobileDTO> slots)
        => slots.GetSlotByPurpose("ReceiverApproving").ToApprovement();

    /// <summary>
    /// Согласование "варианты согласования у секретаря"
    /// </summary>
    public static ApprovementSlotMobileDTO GetRatificationSlot(this IEnumerable<ApprovementSlotMobileDTO> slots)
        => slots.GetSlotByPurpose("Ratification").ToApprovement().SingleOrDefault();

    /// <summary>
    /// Согласование "варианты согласования подлинника у секретаря"
    /// </summary>
    public static ApprovementSlotMobileDTO GetWetRatificationSlot(this IEnumerable<ApprovementSlotMobileDTO> slots)
        => slots.GetSlotByPurpose("WetRatification").ToApprovement().SingleOrDefault();

    /// <summary>
    /// Keeps only the slots that are ApprovementSlotMobileDTO; every other slot type is dropped,
    /// and an empty input gives an empty list.
    /// </summary>
    internal static List<ApprovementSlotMobileDTO> ToApprovement(this IEnumerable<BaseSignatureSlotMobileDTO> slots)
        => slots.Select(x => x as ApprovementSlotMobileDTO).Where(x => x != null).ToList();
}
