/*
 * Guards document access by throwing ForbiddenException unless the profile may see the document.
 */
using Demands.Core.Model.Documents;
using Demands.Core.Model.Profiles;
using Demands.Services.Exceptions;

namespace Demands.Services.Extensions;

public static class ProfileExtensions
{
    /// <summary>Throws when the profile may not see the document.</summary>
    public static void EnsureAccess(this Profile self, Document document)
    {
        // A null profile or document counts as no access, so the message may show empty ids.
        if (self == null || document == null || !document.HasAccess(self))
            throw new ForbiddenException($"Профиль {self?.Id} не имеет доступа к документу {document?.Id}");
    }
}
