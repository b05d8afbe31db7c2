/*
 * Filters slots into a new list by exact, case-sensitive Purpose; the list is empty when nothing
 * matches.
 */
using Demands.Mobile.DTO.Signatures;
using System.Collections.Generic;
using System.Linq;

namespace Demands.Mobile.Extensions;

public static class SignaturesExtensions
{
    public static List<BaseSignatureSlotMobileDTO> GetSlotByPurpose(
        this IEnumerable<BaseSignatureSlotMobileDTO> slots,
        string purpose)
        => slots.Where(x => x.Purpose == purpose).ToList();
}
