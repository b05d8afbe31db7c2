namespace Demands.Infrastructure.DataSeeding;

/// <summary>
/// Adds what it seeds to a seeder before the seeder runs (registered for every seeder it loads).
/// </summary>
public interface ISeedLoader<in TSeeder>
{
    Task Load(TSeeder seeder, CancellationToken ct);
}
