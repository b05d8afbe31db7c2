/*
 * Converts every org group into the domain group, rebuilds the token form of each component's
 * query for editing, and works out the group's current members by running the component queries
 * against the structure. The resulting ids are mapped onto the employees, org units and
 * appointments already in the view. Without the search view the step only logs and adds no groups.
 */
using Cyriren.SearchEngine;
using Demands.Core.Model.Organization.OrgGroups;
using Microsoft.Extensions.Logging;
using OrgStructure.Search;
using ModelOrgGroup = OrgStructure.Model.OrgGroups.OrgGroup;
using ModelOrgGroupComponent = OrgStructure.Model.OrgGroups.OrgGroupComponent;
using ModelOrgGroupComponentType = OrgStructure.Model.OrgGroups.OrgGroupComponentType;

namespace Demands.Services.OrgStructure.Adapter;

/// <summary>
/// Makes the org groups of the view: each group with its components turned back into tokens, and
/// what the group is made of now (its employees, org units and appointments).
/// </summary>
public class OrgGroupsViewBuilderStep : DemandsOrganizationViewBuilderStep
{
    private readonly IQueryToOrgTokensConverter _queryToOrgTokensConverter;
    private readonly ILogger<OrgGroupsViewBuilderStep> _logger;

    public OrgGroupsViewBuilderStep(IQueryToOrgTokensConverter queryToOrgTokensConverter, ILogger<OrgGroupsViewBuilderStep> logger)
    {
        _queryToOrgTokensConverter = queryToOrgTokensConverter;
        _logger = logger;
    }

    /// <summary>
    /// The members are found among the view's employees, org units and appointments;
    /// AppointmentsViewBuilderStep itself runs after the units and employees steps.
    /// </summary>
    protected override IReadOnlyCollection<Type> DependsOn => [typeof(AppointmentsViewBuilderStep)];

    public override async Task Execute(DemandsOrganizationViewBuilderContext context)
    {
        var view = context.View;
        // The groups step is skipped as a whole; the groups maps stay empty and later steps still
        // run.
        if (!HasSearchView(context))
        {
            // Groups are made of search queries; without the search view they cannot be resolved.
            _logger.LogWarning("The org structure search view is not enabled: org groups are left out of the Demands view");
            return;
        }

        foreach (var source in context.Organization.OrgGroups)
        {
            // Enums are converted by name; a name the domain enum lacks makes Enum.Parse throw and
            // stops the build.
            var orgGroup = new OrgGroup
            {
                Id = source.Id,
                Name = source.Name,
                Description = source.Description,
                Type = Enum.Parse<OrgGroupType>(source.Type.ToString()),
                IsDeleted = source.IsDeleted,
                AvailableComponentTypes = source.AvailableComponentTypes
                    .Select(x => Enum.Parse<OrgGroupComponentType>(x.ToString()))
                    .ToList()
            };

            foreach (var component in source.Components)
            {
                // Tokens are awaited one component at a time, in the component order.
                orgGroup.Components.Add(new OrgGroupComponent
                {
                    Type = Enum.Parse<OrgGroupComponentType>(component.Type.ToString()),
                    Tokens = await GetTokens(source, component, context)
                });
            }

            view.OrgGroups[orgGroup.Id] = orgGroup;
            // The members are worked out even when some component got no tokens.
            view.CompositionByOrgGroupId[orgGroup.Id] = await GetComposition(source, context);
        }
    }

    private static bool HasSearchView(DemandsOrganizationViewBuilderContext context)
    {
        try
        {
            // The call is made only to see whether it throws; only InvalidOperationException
            // counts as "not enabled", and any other exception propagates.
            context.Organization.GetSearchView();
            return true;
        }
        catch (InvalidOperationException)
        {
            return false;
        }
    }

    private async Task<List<OrgToken>> GetTokens(ModelOrgGroup orgGroup, ModelOrgGroupComponent component, DemandsOrganizationViewBuilderContext context)
    {
        try
        {
            // Only an ArgumentException is caught below; any other exception from the converter
            // stops the build.
            return await _queryToOrgTokensConverter.GetTokens(component.Query, context.Organization);
        }
        catch (ArgumentException e)
        {
            // A component whose query is not made of tokens cannot be shown for editing; the group
            // still gets its composition from the query itself.
            _logger.LogWarning(e, "Org group {OrgGroup} ({Id}): component {Type} has a query without tokens",
                orgGroup.Name, orgGroup.Id, component.Type);
            // An empty list rather than null, so the component is still added, just with no
            // tokens.
            return new List<OrgToken>();
        }
    }

    /// <summary>
    /// Each component selects only objects of its own kind, as when a composition is asked for
    /// directly (see <see cref="OrgGroupComponentService"/>).
    /// </summary>
    private static async Task<OrgGroupComposition> GetComposition(ModelOrgGroup orgGroup, DemandsOrganizationViewBuilderContext context)
    {
        var view = context.View;
        // Components without a query are dropped. Each remaining query is ANDed with a test of its
        // kind: for example, an Employee component whose query matches a unit and its staff
        // selects only the people. Other component types keep their query unchanged.
        var components = orgGroup.Components
            .Where(x => x.Query != null)
            .Select(x => new ModelOrgGroupComponent
            {
                Type = x.Type,
                Query = x.Type switch
                {
                    ModelOrgGroupComponentType.Employee => Query.Build(d => d.IsPerson() & x.Query),
                    ModelOrgGroupComponentType.OrgUnit => Query.Build(d => d.IsOrgUnit() & x.Query),
                    ModelOrgGroupComponentType.Appointment => Query.Build(d => d.IsAppointment() & x.Query),
                    _ => x.Query
                }
            })
            .ToList();

        // CancellationToken.None: this call cannot be cancelled from the build.
        var composition = await context.Organization.OrgGroups.GetComposition(components, CancellationToken.None);

        // Ids the view lacks, such as appointments skipped for a missing person, are silently
        // dropped; the sets remove duplicates.
        var result = new OrgGroupComposition
        {
            Employees = composition.People.Keys.Select(x => view.Employees.GetValueOrDefault(x)).Where(x => x != null).ToHashSet(),
            OrgUnits = composition.OrgUnits.Keys.Select(x => view.OrgUnits.GetValueOrDefault(x)).Where(x => x != null).ToHashSet(),
            Appointments = composition.Appointments.Keys.Select(x => view.Appointments.GetValueOrDefault(x)).Where(x => x != null).ToHashSet()
        };
        // HoldersIds joins the ids of all three kinds into one set, for a check by id alone.
        result.HoldersIds = result.Employees.Select(x => x.Id)
            .Union(result.OrgUnits.Select(x => x.Id))
            .Union(result.Appointments.Select(x => x.Id))
            .ToHashSet();

        return result;
    }
}
