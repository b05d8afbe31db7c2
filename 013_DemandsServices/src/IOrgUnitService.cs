using Demands.Core.Model.Organization;

namespace Demands.Services;

public interface IOrgUnitService
{
    OrgUnit Get(Guid id);

    bool TryGet(Guid id, out OrgUnit orgUnit);

    bool Contains(Guid id);

    /// <summary>The boss of the org unit; throws when it has none.</summary>
    Appointment GetRequiredBoss(Guid orgUnitId);

    OrgUnit GetOrNull(Guid id);

    IReadOnlyCollection<OrgUnit> GetOrganizations();

    OrgUnit GetRoot();

    List<OrgUnit> Get(IEnumerable<Guid> orgUnitsIds);

    List<OrgUnit> GetChildren(Guid orgUnitId);

    List<OrgUnit> GetDescendants(Guid orgUnitId);

    List<OrgUnit> GetAncestors(Guid orgUnitId);

    OrgUnit GetParent(Guid orgUnitId);

    List<OrgUnit> GetAll();

    List<OrgUnit> GetMiddleOrTop();

    /// <summary>The organisation with the tax numbers (the KPP when given); null when there is none.</summary>
    OrgUnit GetOrganization(string inn, string kpp = null);
}
