using Demands.Core.Model.Organization;

namespace Demands.Services;

/// <summary>Procurations (powers of attorney) kept in the org structure.</summary>
public interface IProcurationService
{
    Procuration Get(Guid id);

    IReadOnlyCollection<Procuration> GetByNumber(string number);

    Task Create(Procuration procuration, IEnumerable<Employee> accessReceivers);

    /// <summary>Replaces the employees given access to the procuration.</summary>
    Task UpdateAccess(Procuration procuration, IEnumerable<Employee> accessReceivers);

    Task Deactivate(Procuration procuration, DateTime deactivationTime);

    Task Activate(Procuration procuration);
}
