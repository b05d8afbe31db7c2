using Demands.Core.Model.Organization;

namespace Demands.Services;

public interface IOrgUnitService
{
    OrgUnit Get(Guid id);

    bool TryGet(Guid id, out OrgUnit orgUnit);

    bool Contains(Guid id);

    OrgUnit GetOrNull(Guid id);

    OrgUnit GetRoot();

    List<OrgUnit> GetAll();

    List<OrgUnit> GetMiddleOrTop();

    /// <summary>The organisation with the tax numbers (the KPP when given); null when there is none.</summary>
    OrgUnit GetOrganization(string inn, string kpp = null);
}
