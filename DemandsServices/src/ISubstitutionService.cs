using Demands.Core.Model.Organization;

namespace Demands.Services;

public interface ISubstitutionService
{
    Substitution Get(Guid id);

    Task CreateAsync(Substitution substitution, CancellationToken ct = default);

    Task RemoveAsync(IEnumerable<Substitution> substitutions, CancellationToken ct);

    /// <summary>Substitutions in force now or later.</summary>
    List<Substitution> GetActualOnly();

    /// <summary>Substitutions of the absent appointment in force on the date.</summary>
    List<Substitution> GetFor(Appointment absentee, DateOnly date);

    List<Substitution> GetAll();

    /// <summary>Stores new substitutions (all of them or none, when one is refused).</summary>
    Task AddAsync(IEnumerable<Substitution> substitutions, CancellationToken ct);
}
