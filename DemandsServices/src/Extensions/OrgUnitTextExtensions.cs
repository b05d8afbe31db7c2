using Demands.Core;
using Demands.Core.Model.Organization;
using Demands.Services.LanguageUtils.Declensions;

namespace Demands.Services.Extensions;

public static class OrgUnitTextExtensions
{
    /// <summary>
    /// The name of the org unit in the case (the full name when asked), followed by its
    /// organisation's name when asked and the unit is not the organisation itself.
    /// </summary>
    public static string ToString(this OrgUnit self, DeclensionCase declensionCase = DeclensionCase.Nominative,
        bool includeOrganization = false, bool fullName = false)
    {
        if (self == null)
            return null;

        var name = fullName ? self.GetFullName() : self.DisplayName;
        if (declensionCase is not (DeclensionCase.Nominative or DeclensionCase.Normative) && !string.IsNullOrWhiteSpace(name))
            name = Service<IDeclensionService>.GetInstance().Phrase(name, declensionCase);

        if (includeOrganization)
        {
            var organization = self.GetOrganization();
            if (organization != null && organization != self && !string.IsNullOrWhiteSpace(organization.DisplayName))
                name = $"{name} {organization.DisplayName}";
        }

        return name;
    }
}
