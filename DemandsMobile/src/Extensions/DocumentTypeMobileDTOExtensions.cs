/*
 * A document type redirects to the web only when its TypeName is null.
 */
using Demands.Mobile.DTO.Documents;

namespace Demands.Mobile.Extensions;

public static class DocumentTypeMobileDTOExtensions
{
    public static bool ShouldRedirectToWeb(this DocumentTypeMobileDTO type)
        => type.TypeName is null;
}
