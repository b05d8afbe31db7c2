/*
 * Turns each procuration of the loaded org structure into a view procuration, resolving its
 * granter, proxy and granting unit to objects already in the view. Each procuration that resolves
 * is stored by id and by number, and is added to the procuration lists of its proxy, granter and
 * unit.
 */
using Demands.Core.Model.Organization;
using OrgStructure.Model;
using Procuration = Demands.Core.Model.Organization.Procuration;

namespace Demands.Services.OrgStructure.Adapter;

/// <summary>
/// Makes the procurations of the view with their lookups by id and number, and links them to their
/// proxies, granters and granting organisations. The manual access list comes from the access
/// relations of each procuration (which is how access is changed later), or from the list given at
/// creation when the organisation has no access relation type.
/// </summary>
public class ProcurationsViewBuilderStep : DemandsOrganizationViewBuilderStep
{
    /// <summary>
    /// The employee and unit lookups must be filled before this step runs; if they were empty,
    /// every procuration would be skipped.
    /// </summary>
    protected override IReadOnlyCollection<Type> DependsOn => [typeof(OrgUnitsViewBuilderStep), typeof(EmployeesViewBuilderStep)];

    public override Task Execute(DemandsOrganizationViewBuilderContext context)
    {
        var organization = context.Organization;
        var view = context.View;
        var hasAccessRelations = organization.RelationTypes.Contains(RelationType.AccessReceiverProcurationId);
        // Keys are procuration ids and values are person ids; asking for a procuration with no
        // relations gives an empty sequence, not an error.
        var accessByProcurationId = organization.Relations
            .Where(x => x.Type.Id == RelationType.AccessReceiverProcurationId && x.Principal is Person)
            .ToLookup(x => x.Dependent.Id, x => x.Principal.Id);

        foreach (var source in organization.Procurations)
        {
            var granter = view.Employees.GetValueOrDefault(source.Granter.Id);
            var proxy = view.Employees.GetValueOrDefault(source.Proxy.Id);
            var granterOrganization = view.OrgUnits.GetValueOrDefault(source.GranterOrganization.Id);
            // A procuration whose granter, proxy or granting unit is not in the view is left out
            // of every lookup and list.
            if (granter == null || proxy == null || granterOrganization == null)
                continue;

            // Once the organisation has the access relation type, the relations decide, even when
            // there are none for this procuration; the source's own list is then ignored.
            var accessIds = hasAccessRelations ? accessByProcurationId[source.Id] : source.AccessList.Select(x => x.Id);
            var procuration = new Procuration
            {
                Id = source.Id,
                Number = source.Number,
                InternalNumber = source.InternalNumber,
                IssueDate = source.IssueDate,
                ExpirationDate = source.ExpirationDate,
                DeactivationTime = source.DeactivationTime,
                ProofFileId = source.ProofFileId,
                GranterSignatureFileId = source.GranterSignatureFileId,
                GranterOrganization = granterOrganization,
                Granter = granter,
                Proxy = proxy,
                Authorities = source.Authorities
                    .Select(x => new ProcurationAuthority { Code = x.Code, Description = x.Description })
                    .ToList(),
                ManualAccessList = accessIds
                    .Distinct()
                    .Select(x => view.Employees.GetValueOrDefault(x))
                    .Where(x => x != null)
                    .ToList()
            };

            // The same id seen twice keeps the later procuration.
            view.ProcurationById[procuration.Id] = procuration;
            // A number already taken gets a new array with the procuration appended; for example,
            // two procurations numbered "12" end up as one two-item array.
            if (procuration.Number != null)
                view.ProcurationsByNumber.AddOrUpdate(procuration.Number, _ => [procuration], (_, old) => [..old, procuration]);

            proxy.ProxyProcurations.Add(procuration);
            granter.GranterProcurations.Add(procuration);
            granterOrganization.Procurations.Add(procuration);
        }

        return Task.CompletedTask;
    }
}
