using Demands.Core.Model.Organization;

namespace Demands.Core.Model.Extensions;

public static class OrgUnitExtensions
{
    /// <summary>The short name of the unit: the name shown to users.</summary>
    public static string ToShortName(this OrgUnit self) => self?.DisplayName;

    /// <summary>
    /// The full name of the unit followed by the name of the unit above it, e.g.
    /// "Отдел кадров, Управление персоналом"; a top unit gives its full name only.
    /// </summary>
    public static string ToFullNameWithHiLevelOrgUnit(this OrgUnit self)
    {
        if (self == null)
        {
            return null;
        }

        var fullName = self.GetFullName();
        return self.HiLevelOrgUnit == null ? fullName : $"{fullName}, {self.HiLevelOrgUnit.DisplayName}";
    }

    /// <summary>
    /// The id under which the unit holds access to documents in search scopes (documents given to
    /// a unit as a whole carry it as a holder): the unit's own id.
    /// </summary>
    public static Guid GetAccessHolderId(this OrgUnit self) => self.Id;
}
