namespace Demands.Core.Model.Profiles;

/// <summary>
/// Profiles shown to the user as one entry: a main profile and the profiles grouped with it (same
/// kind on the same post, and their successor profiles). The main profile is always among
/// <see cref="Profiles"/>.
/// </summary>
public class AggregatedProfile
{
    public AggregatedProfile(Profile mainProfile, IEnumerable<Profile> profiles)
    {
        MainProfile = mainProfile ?? throw new ArgumentNullException(nameof(mainProfile));
        Profiles = (profiles ?? Enumerable.Empty<Profile>())
            .Prepend(mainProfile)
            .Where(x => x != null)
            .DistinctBy(x => x.Id)
            .ToList();
    }

    /// <summary>Same as the main profile's id.</summary>
    public Guid Id => MainProfile.Id;

    public Profile MainProfile { get; }

    public IReadOnlyList<Profile> Profiles { get; }

    public override string ToString() => $"{MainProfile} (+{Profiles.Count - 1})";
}
