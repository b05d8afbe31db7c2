// Stands in for OrgStructure (OrgStructure.Model), the client library of the org-structure service, which no package registry serves.
namespace OrgStructure.Model;

/// <summary>
/// Procurations of the organisation. Changes are applied to the loaded organisation only.
/// </summary>
public class ProcurationCollection : EntityCollection<Procuration>
{
    internal ProcurationCollection(Organization organization) : base(organization)
    {
    }

    public async Task Create(CreateProcurationRequest request)
    {
        var procuration = new Procuration(Organization, request.Id)
        {
            Number = request.Number,
            InternalNumber = request.InternalNumber,
            IssueDate = request.IssueDate,
            ExpirationDate = request.ExpirationDate,
            ProofFileId = request.ProofFileId,
            GranterSignatureFileId = request.GranterSignatureFileId,
            GranterOrganization = request.GranterOrganization ?? throw new ArgumentException("No granter organization", nameof(request)),
            Granter = request.Granter ?? throw new ArgumentException("No granter", nameof(request)),
            Proxy = request.Proxy ?? throw new ArgumentException("No proxy", nameof(request)),
            Authorities = request.Authorities?.ToList() ?? [],
            AccessList = request.AccessList?.ToList() ?? []
        };

        Put(procuration);
        await procuration.Proxy.Change(() => procuration.Proxy.Proxies.Add(procuration));
        await procuration.Granter.Change(() => procuration.Granter.Grants.Add(procuration));

        // Access is given through relations of the well-known access type, as the service does.
        if (Organization.RelationTypes.GetOrDefault(RelationType.AccessReceiverProcurationId) is { } accessType)
        {
            await Organization.Relations.Update(
                procuration.AccessList.Select(x => new Relation(Guid.NewGuid(), accessType, x, procuration)).ToArray(),
                []);
        }
    }

    public Task Deactivate(Procuration procuration, DateTime deactivationTime)
    {
        procuration.DeactivationTime = deactivationTime;
        return Task.CompletedTask;
    }

    public Task Activate(Procuration procuration)
    {
        procuration.DeactivationTime = null;
        return Task.CompletedTask;
    }
}
