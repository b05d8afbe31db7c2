/*
 * Answers org unit lookups and tree queries. Each method calls OrgStructureOrganization.Get()
 * itself. Id lookups read the Demands view's OrgUnits map directly. Tree queries walk the
 * org-structure model's units and convert each one through ToOrgUnit. That conversion looks the
 * unit up again in the Demands view.
 */
using Demands.Core.Model.Organization;
using Demands.Services.Exceptions;
using OrgStructure.Model;
using OrgStructure;
using Solo.Toolbox.Extensions;
using OrgUnitLevel = OrgStructure.Model.OrgUnitLevel;
using OrgUnit = Demands.Core.Model.Organization.OrgUnit;
using Appointment = Demands.Core.Model.Organization.Appointment;

namespace Demands.Services.OrgStructure;

public class OrgUnitService : BaseService, IOrgUnitService
{
    /// <summary>
    /// This uses the indexer, so an unknown Id fails here. TryGet and GetOrNull return false or
    /// null instead.
    /// </summary>
    public OrgUnit Get(Guid id) => OrgStructureOrganization.Get().GetDemandsView().OrgUnits[id];

    public bool TryGet(Guid id, out OrgUnit orgUnit) 
        => OrgStructureOrganization.Get().GetDemandsView().OrgUnits.TryGetValue(id, out orgUnit!);
    
    /// <summary>
    /// A key mapped to null counts as absent here.
    /// </summary>
    public bool Contains(Guid id) => OrgStructureOrganization.Get().GetDemandsView().OrgUnits.GetOrDefault(id) is not null;

    /// <summary>
    /// An unknown unit fails inside Get. A known unit with no boss appointment raises
    /// InvalidOrgStructureException.
    /// </summary>
    public Appointment GetRequiredBoss(Guid orgUnitId) 
        => Get(orgUnitId).BossAppointment ?? throw new InvalidOrgStructureException($"У подразделения {orgUnitId} нет начальника");

    public OrgUnit? GetOrNull(Guid id) => OrgStructureOrganization.Get().GetDemandsView().OrgUnits.GetValueOrDefault(id);

    public OrgUnit? GetOrganization(string inn, string? kpp = null)
    {
        var org = OrgStructureOrganization.Get().GetDemandsView();

        // A null or empty kpp matches by INN alone. SingleOrDefault throws if several units share
        // the INN. For example, two units with the same INN and different KPPs can only be found
        // when the KPP is given.
        var result = kpp is null or { Length: 0 }
            ? org.OrgUnits.Values.SingleOrDefault(x => x.Inn == inn)
            : org.OrgUnits.Values.Where(x => x.Inn == inn).SingleOrDefault(x => x.Kpp == kpp);

        return result;
    }

    public IReadOnlyCollection<OrgUnit> GetOrganizations() => OrgStructureOrganization.Get().GetDemandsView().Organizations;

    public OrgUnit GetRoot() => OrgStructureOrganization.Get().GetDemandsView().RootOrgUnit;

    /// <summary>
    /// Unknown Ids are dropped rather than raising errors. Input order and duplicate Ids are kept
    /// in the result.
    /// </summary>
    public List<OrgUnit> Get(IEnumerable<Guid> orgUnitsIds)
    {
        var view = OrgStructureOrganization.Get().GetDemandsView();
        return orgUnitsIds
            .Select(x => view.OrgUnits.GetOrDefault(x))
            .Where(x => x is not null)
            .ToList();
    }

    /// <summary>
    /// The model's children are mapped one by one, so a child with no entry in the Demands view
    /// makes ToOrgUnit fail.
    /// </summary>
    public List<OrgUnit> GetChildren(Guid orgUnitId) 
        => OrgStructureOrganization.Get().OrgUnits[orgUnitId].ChildOrgUnits
            .Select(x => x.ToOrgUnit())
            .ToList();

    public List<OrgUnit> GetDescendants(Guid orgUnitId) 
        => OrgStructureOrganization.Get().OrgUnits[orgUnitId].GetAllChildOrgUnits()
            .Select(x => x.ToOrgUnit())
            .ToList();

    public List<OrgUnit> GetAncestors(Guid orgUnitId) 
        => OrgStructureOrganization.Get().OrgUnits[orgUnitId].GetAllParentOrgUnits().Select(x => x.ToOrgUnit()).ToList();

    public OrgUnit? GetParent(Guid orgUnitId)
    {
        var parent = OrgStructureOrganization.Get().OrgUnits[orgUnitId].ParentOrgUnit;
        // The result is null when the model unit has no parent.
        return parent == null ? null : parent.ToOrgUnit();
    }

    public List<OrgUnit> GetAll() => OrgStructureOrganization.Get().OrgUnits.Select(x => x.ToOrgUnit()).ToList();

    /// <summary>
    /// Only units at the Middle or Top level are returned.
    /// </summary>
    public List<OrgUnit> GetMiddleOrTop() => OrgStructureOrganization.Get().OrgUnits.OrgUnitsByLevel(OrgUnitLevel.Middle, OrgUnitLevel.Top).Select(x => x.ToOrgUnit()).ToList();
}
