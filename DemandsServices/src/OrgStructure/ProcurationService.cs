/*
 * Reads procurations from the Demands view and writes changes through the org-structure API, then
 * mirrors them into the view. Create sends a request built from the domain procuration. It then
 * registers the procuration in the view's Id and number maps and links it to the proxy, granter
 * and granting organization. UpdateAccess replaces the access-receiver relations through
 * IOrgRelationService. Deactivate and Activate find the model procuration through the proxy and
 * set or clear DeactivationTime. Every write awaits the API call before touching the view, so a
 * call that throws leaves the view unchanged.
 */
using Demands.Core.Model.Organization;
using Demands.Core.Model.Search;
using OrgStructure;
using OrgStructure.Contracts.DTO;
using OrgStructure.Model;
using Solo.Toolbox.Extensions;
using Procuration = Demands.Core.Model.Organization.Procuration;

namespace Demands.Services.OrgStructure;

public class ProcurationService(
    IOrgRelationService orgRelationService) : IProcurationService
{
    public Procuration? Get(Guid id) => OrgStructureOrganization.Get().GetDemandsView().ProcurationById.GetOrDefault(id);

    /// <summary>
    /// An unknown number yields an empty array, never null.
    /// </summary>
    public IReadOnlyCollection<Procuration> GetByNumber(string number)
    {
        var procurationsByNumber = OrgStructureOrganization.Get().GetDemandsView().ProcurationsByNumber;

        procurationsByNumber.TryGetValue(number, out var result);

        return result ?? Array.Empty<Procuration>();
    }

    public async Task Create(
        Procuration procuration, 
        IEnumerable<Employee> accessReceivers)
    {
        var org = OrgStructureOrganization.Get();
        // The receivers are copied to a list once, so both the request and ManualAccessList see
        // the same employees and the input is enumerated only once.
        var manualAccessReceivers = accessReceivers.ToList();

        await org.Procurations.Create(new CreateProcurationRequest
        {
            Id = procuration.Id,
            Number = procuration.Number,
            InternalNumber = procuration.InternalNumber,
            IssueDate = procuration.IssueDate,
            ExpirationDate = procuration.ExpirationDate,
            ProofFileId = procuration.ProofFileId,
            GranterSignatureFileId = procuration.GranterSignatureFileId,
            GranterOrganization = org.OrgUnits[procuration.GranterOrganization.Id],
            Granter = org.People[procuration.Granter.Id],
            Proxy = org.People[procuration.Proxy.Id],
            Authorities = procuration.Authorities.Select(x => new ProcurationAuthorityDTO
            {
                Code = x.Code, 
                Description = x.Description
            }).ToArray(),
            AccessList = manualAccessReceivers.Select(x => org.People[x.Id]).ToArray()
        });
        
        var view = org.GetDemandsView();
        view.ProcurationById[procuration.Id] = procuration;
        // Several procurations may share a number. The first one creates a one-element list, and
        // each later one produces a new list holding the old entries plus the new one.
        view.ProcurationsByNumber.AddOrUpdate(procuration.Number, 
            _ => [procuration], (_, oldMap) => [..oldMap, procuration]);

        // The domain back-references are changed inside SafeUpdate. Each list is replaced by a new
        // one built with ToList rather than edited in place.
        await view.SafeUpdate(() =>
        {
            procuration.ManualAccessList = manualAccessReceivers;
            procuration.Proxy.ProxyProcurations = procuration.Proxy.ProxyProcurations.Union(procuration).ToList();
            procuration.Granter.GranterProcurations = procuration.Granter.GranterProcurations.Union(procuration).ToList();
            procuration.GranterOrganization.Procurations = procuration.GranterOrganization.Procurations.Union(procuration).ToList();
        });
    }

    public async Task UpdateAccess(Procuration procuration, IEnumerable<Employee> accessReceivers)
    {
        var org = OrgStructureOrganization.Get();
        var view = org.GetDemandsView();
        var manualAccessReceivers = accessReceivers.ToList();

        var accessRelationType = view.RelationTypes[RelationType.AccessReceiverProcurationId];
        var newAccessRelations = manualAccessReceivers
            .Select(x => new OrgRelation<Employee, Procuration>
            {
                Id = Guid.NewGuid(),
                Type = accessRelationType,
                Principle = x,
                Dependent = procuration,
            })
            .ToList();
        
        // These are the existing access relations in which this procuration is the dependent. If
        // the procuration has no relations, an empty list is passed, so UpdateRelations always
        // receives a list of old relations.
        var procurationRelations = view.DependentIdsRelationsMap.GetValueOrDefault(procuration.Id)
            ?.Where(x => x.Type == accessRelationType)
            .ToList() ?? new List<IOrgRelation>();

        // The new relations are built with fresh Ids on each call.
        await orgRelationService.UpdateRelations(newAccessRelations, procurationRelations);

        await view.SafeUpdate(() =>
        {
            procuration.ManualAccessList = manualAccessReceivers;
        });
    }
    
    public async Task Deactivate(Procuration procuration, DateTime deactivationTime)
    {
        var org = OrgStructureOrganization.Get();
        // Single throws if the proxy's model record holds this procuration zero times or more than
        // once.
        var orgProcuration = org.People[procuration.Proxy.Id].ProxyProcurations.Single(x => x.Id == procuration.Id);
        await org.Procurations.Deactivate(orgProcuration, deactivationTime);

        await org.GetDemandsView().SafeUpdate(() =>
        {
            procuration.DeactivationTime = deactivationTime;
        });
    }
    
    public async Task Activate(Procuration procuration)
    {
        var org = OrgStructureOrganization.Get();
        var orgProcuration = org.People[procuration.Proxy.Id].ProxyProcurations.Single(x => x.Id == procuration.Id);
        await org.Procurations.Activate(orgProcuration);

        await org.GetDemandsView().SafeUpdate(() =>
        {
            // Clearing DeactivationTime in the view mirrors the activation just sent to the
            // org-structure API.
            procuration.DeactivationTime = null;
        });
    }
}
