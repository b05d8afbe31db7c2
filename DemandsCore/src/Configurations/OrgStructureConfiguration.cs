using Solo.Toolbox.Configurations;

namespace Demands.Core.Configurations;

/// <summary>
/// Settings of the organization structure.
/// </summary>
public class OrgStructureConfiguration : ICustomConfiguration
{
    /// <summary>Address of the organization structure service.</summary>
    public string ApiHost { get; set; }

    /// <summary>When true, the organization is loaded from <see cref="FakeOrganizationJSONFilePath"/> instead of the service.</summary>
    public bool UseFakes { get; set; }

    public string FakeOrganizationJSONFilePath { get; set; }

    /// <summary>Where users are sent while the organization structure is not loaded.</summary>
    public string RedirectUrl { get; set; }

    /// <summary>Order of organizations in the structure tree.</summary>
    public OrganizationSortingMode OrganizationSortingMode { get; set; }

    /// <summary>Whether post and unit names include the organization; the rules decide when not set.</summary>
    public bool? ShowOrganizationInPostNameAndOrgUnitName { get; set; }
}
