/*
 * Persists org groups in the organization model and keeps a demands view of the groups and their
 * compositions in step with it. Create, Edit and Delete first convert the domain group into the
 * model form and apply the change to the organization's store. They then update the view's
 * OrgGroups and CompositionByOrgGroupId maps inside SafeUpdate, computing compositions through the
 * component service. Get, GetAll, GetComposition and Search read from that view, while Exists asks
 * the organization store directly. The organization is looked up again on every access.
 */
using System.Runtime.CompilerServices;

using Demands.Infrastructure.Search.Documents;

using Microsoft.Extensions.Logging;

using OrgStructure;
using OrgStructure.Model.OrgGroups;
using OrgStructure.Search;

using Cyriren.SearchEngine;

using Solo.Toolbox.Extensions;

namespace Demands.Services.OrgStructure;

public partial class OrgGroupService : IOrgGroupService
{
    private readonly ILogger<OrgGroupService>  _logger;
    private readonly ITokensToQueryConverter   _tokensToQueryConverter;
    private readonly IOrgGroupComponentService _orgGroupComponentService;

    public OrgGroupService(
        ILogger<OrgGroupService>                   logger,
        ITokensToQueryConverter                    tokensToQueryConverter,
        IOrgGroupComponentService           orgGroupComponentService)
    {
        _logger                 = logger;
        _tokensToQueryConverter = tokensToQueryConverter;
        _orgGroupComponentService             = orgGroupComponentService;
    }

    /// <summary>
    /// Re-read on every use, so each call sees whatever OrgStructureOrganization.Get returns at
    /// that moment.
    /// </summary>
    private global::OrgStructure.Model.Organization _organization => OrgStructureOrganization.Get();
    
    public async Task Create(Demands.Core.Model.Organization.OrgGroups.OrgGroup orgGroup)
    {
        _logger.LogInformation("Creating OrgGroup: {Name}", orgGroup.Name);
        var modelGroup = Convert(orgGroup);
        await _organization.OrgGroups.Create(modelGroup);

        DemandsOrganizationView demandsView = OrgStructureToDomainAdapter.GetDemandsView(_organization);

        // The view is touched only after the store call completes, so if Create throws, the view
        // stays unchanged. TryAdd keeps an entry that already has this id, so creating an existing
        // id does not overwrite the cached group or its composition.
        await demandsView.SafeUpdate(async () =>
        {
            // The composition is computed from the domain components, including ones with no
            // tokens that Convert leaves out of the stored model.
            var composition = await _orgGroupComponentService.GetComposition(orgGroup.Components);
            demandsView.OrgGroups                  .TryAdd(orgGroup.Id,       orgGroup);
            demandsView.CompositionByOrgGroupId.TryAdd(orgGroup.Id, composition);
        });
    }

    public async Task Delete(Demands.Core.Model.Organization.OrgGroups.OrgGroup orgGroup)
    {
        _logger.LogInformation("Deleting OrgGroup: {Name}", orgGroup.Name);
        var modelGroup = Convert(orgGroup);
        await _organization.OrgGroups.Delete(modelGroup);


        DemandsOrganizationView demandsView = OrgStructureToDomainAdapter.GetDemandsView(_organization);

        // TryRemove ignores ids that are not cached, so once the store delete succeeds, a group
        // missing from the view causes no failure here.
        await demandsView.SafeUpdate(
            () =>
            {
                demandsView.OrgGroups.TryRemove(orgGroup.Id, out _);
                demandsView.CompositionByOrgGroupId.TryRemove(orgGroup.Id, out _);
            });
    }

    public async Task Edit(Demands.Core.Model.Organization.OrgGroups.OrgGroup orgGroup)
    {
        _logger.LogInformation("Editing OrgGroup: {Name}", orgGroup.Name);
        var modelGroup = Convert(orgGroup);
        await _organization.OrgGroups.Edit(modelGroup);

        DemandsOrganizationView demandsView = OrgStructureToDomainAdapter.GetDemandsView(_organization);

        await demandsView.SafeUpdate(async () =>
        {
            var composition = await _orgGroupComponentService.GetComposition(orgGroup.Components);
            // AddOrUpdate inserts when the id is absent and replaces the entry otherwise, so
            // editing a group missing from the view adds it.
            demandsView.OrgGroups.AddOrUpdate(
                orgGroup.Id,
                _ => orgGroup,
                (_, _) => orgGroup);

            demandsView.CompositionByOrgGroupId.AddOrUpdate(
                orgGroup.Id,
                _ => composition,
                (_, _) => composition);

        });
    }

    public Demands.Core.Model.Organization.OrgGroups.OrgGroup? Get(Guid id)
    {
        _logger.LogDebug("Getting OrgGroup: {Id}", id);
        // Returns null when the view has no group with this id.
        var result = OrgStructureToDomainAdapter.GetDemandsView(_organization).OrgGroups.GetOrDefault(id);

        if (result is null)
            _logger.LogDebug("OrgGroup not found: {Id}", id);
        else
            _logger.LogDebug("OrgGroup found: {Id}", id);
        
        return result;
    }

    public IEnumerable<Demands.Core.Model.Organization.OrgGroups.OrgGroup> GetAll()
    {
        var result = OrgStructureToDomainAdapter.GetDemandsView(_organization).OrgGroups.Values;
        return result;
    }

    /// <summary>
    /// Checks the organization's store rather than the demands view that Get reads.
    /// </summary>
    public bool Exists(Guid orgGroupId)
        => _organization.OrgGroups.GetOrDefault(orgGroupId) is not null;
    
    /// <summary>
    /// Uses an indexer lookup, so an id with no cached composition fails the lookup instead of
    /// yielding null.
    /// </summary>
    public Demands.Core.Model.Organization.OrgGroups.OrgGroupComposition GetComposition(
        Demands.Core.Model.Organization.OrgGroups.OrgGroup orgGroup)
        => OrgStructureToDomainAdapter.GetDemandsView(_organization).CompositionByOrgGroupId[orgGroup.Id];

    public Demands.Core.Model.Organization.OrgGroups.OrgGroupComposition GetComposition(Guid orgGroupId) 
        => OrgStructureToDomainAdapter.GetDemandsView(_organization).CompositionByOrgGroupId[orgGroupId];
    
    public async Task<List<Demands.Core.Model.Organization.OrgGroups.OrgGroup>> Search(string term, int skip, int count)
    {
        _logger.LogDebug("Searching org groups: {Term}", term);
        var request = new SearchOrgGroupsRequest()
                       {
                           Term  = term,
                           Skip  = skip,
                           Count = count
                       };

        var demandsView = OrgStructureToDomainAdapter.GetDemandsView(_organization);
        // The store search applies skip and count, and deleted or null hits are filtered
        // afterwards, so the list can be shorter than count. Each remaining hit is resolved
        // through the view's indexer.
        var result = (await _organization.OrgGroups.Search(request))
                    .Where(x => x?.IsDeleted == false)
                    .Select(x => demandsView.OrgGroups[x.Id])
                    .ToList();

        return result;
    }

    /// <summary>
    /// Components without tokens convert to null and are removed, so the stored model group holds
    /// only components that have tokens.
    /// </summary>
    private OrgGroup Convert(Demands.Core.Model.Organization.OrgGroups.OrgGroup self)
        => new OrgGroup(_organization)
           {
               Id                      = self.Id,
               Name                    = self.Name,
               Description             = self.Description,
               Components              = self.Components.Select(Convert).Where(x => x is not null).ToList()!,
               IsDeleted               = self.IsDeleted,
               Type                    = Convert(self.Type),
               AvailableComponentTypes = self.AvailableComponentTypes.Select(Convert).ToArray()
           };

    private OrgGroupComponent? Convert(Demands.Core.Model.Organization.OrgGroups.OrgGroupComponent self)
    {
        if (self.Tokens.Count == 0)
        {
            return null;
        }

        return new OrgGroupComponent
               {
                   Type  = Convert(self.Type),
                   Query = _tokensToQueryConverter.GetQuery(self.Tokens)
               };
    }

    /// <summary>
    /// Enum conversions map by member name; a name missing from the model enum makes Enum.Parse
    /// throw ArgumentException.
    /// </summary>
    private OrgGroupComponentType Convert(Demands.Core.Model.Organization.OrgGroups.OrgGroupComponentType self) 
        => Enum.Parse<OrgGroupComponentType>(self.ToString());
    
    private OrgGroupType Convert(Demands.Core.Model.Organization.OrgGroups.OrgGroupType self) => 
        Enum.Parse<OrgGroupType>(self.ToString());
}
