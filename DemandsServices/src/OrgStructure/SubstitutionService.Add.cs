using Demands.Core.Model.Organization;

namespace Demands.Services.OrgStructure;

public sealed partial class SubstitutionService
{
    /// <summary>
    /// Stores new substitutions: the batch is checked as a whole before anything is written, so
    /// either all of them are created or none. An empty input stores nothing.
    /// </summary>
    public async Task AddAsync(IEnumerable<Substitution> substitutions, CancellationToken ct)
    {
        var toAdd = substitutions?.ToList() ?? new List<Substitution>();
        if (toAdd.Count == 0)
            return;

        await CreateAsync(toAdd, ct);
    }
}
