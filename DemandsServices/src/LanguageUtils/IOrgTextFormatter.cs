using Demands.Core.Model.Organization;

namespace Demands.Services.LanguageUtils;

/// <summary>Texts naming org units in lists and subtitles.</summary>
public interface IOrgTextFormatter
{
    /// <summary>"от отдела кадров": where something comes from.</summary>
    string GetGenetiveOrgUnitName(OrgUnit orgUnit);

    /// <summary>"в бухгалтерию, в отдел снабжения": where something goes.</summary>
    string GetCombinedOrgUnitNames(IEnumerable<OrgUnit> orgUnits);

    /// <summary>The org units named by organisation: one line per organisation.</summary>
    List<string> GetOrgUnitNameGroups(IEnumerable<OrgUnit> orgUnits);
}
