// Stands in for OrgStructure (OrgStructure.Model), the client library of the org-structure service, which no package registry serves.
namespace OrgStructure.Model;

/// <summary>
/// A person of the organisation (an employee with one or more appointments).
/// </summary>
public class Person : IOrgEntity
{
    private readonly object _sync = new();
    internal readonly List<Appointment> AllAppointments = new();
    internal readonly List<Person> Favorites = new();
    internal readonly List<OrgUnit> FavoriteUnits = new();
    internal readonly List<Procuration> Proxies = new();
    internal readonly List<Procuration> Grants = new();
    internal readonly List<DigitalSignature> Signatures = new();
    internal readonly Dictionary<FacsimileValueType, PersonFacsimile> FacsimileMap = new();

    internal Person(Organization organization, Guid id)
    {
        Organization = organization;
        Id = id;
    }

    public Guid Id { get; }

    public Organization Organization { get; }

    public string ExternalId { get; internal set; }

    public string FirstName { get; internal set; }

    public string MiddleName { get; internal set; }

    public string LastName { get; internal set; }

    /// <summary>"Male" or "Female" as the service gives it.</summary>
    public string Gender { get; internal set; }

    public string Email { get; internal set; }

    /// <summary>The address the person signs in with, when it differs from <see cref="Email"/>.</summary>
    public string AuthEmail { get; internal set; }

    public string DomainLogin { get; internal set; }

    public string Snils { get; internal set; }

    public DateTime? DateOfBirth { get; internal set; }

    /// <summary>The day the person left; null while employed.</summary>
    public DateTime? FireDate { get; internal set; }

    public IReadOnlyList<string> Phones { get; internal set; } = [];

    /// <summary>Rooms or buildings where the person works.</summary>
    public IReadOnlyList<string> Locations { get; internal set; } = [];

    public IReadOnlyList<Vacation> Vacations { get; internal set; } = [];

    public IReadOnlyList<PersonContract> Contracts { get; internal set; } = [];

    public IReadOnlyList<Appointment> Appointments => AllAppointments;

    public IReadOnlyList<Procuration> ProxyProcurations
    {
        get { lock (_sync) return Proxies.ToList(); }
    }

    public IReadOnlyList<DigitalSignature> DigitalSignatures
    {
        get { lock (_sync) return Signatures.ToList(); }
    }

    public IReadOnlyDictionary<FacsimileValueType, PersonFacsimile> Facsimiles
    {
        get { lock (_sync) return new Dictionary<FacsimileValueType, PersonFacsimile>(FacsimileMap); }
    }

    public IReadOnlyList<Person> FavoritePeople
    {
        get { lock (_sync) return Favorites.ToList(); }
    }

    public IReadOnlyList<OrgUnit> FavoriteOrgUnits
    {
        get { lock (_sync) return FavoriteUnits.ToList(); }
    }

    /// <summary>Current appointments, the main one first.</summary>
    public IReadOnlyList<Appointment> GetActiveAppointments() =>
        AllAppointments.Where(x => x.IsActive()).OrderByDescending(x => x.IsMain).ToList();

    /// <summary>The current main appointment, else the first current one; null for a fired person.</summary>
    public Appointment MainAppointment => GetActiveAppointments().FirstOrDefault();

    /// <summary>Fired when the fire date has come or no appointment is current.</summary>
    public bool IsFired() => FireDate?.Date <= DateTime.Today || GetActiveAppointments().Count == 0;

    /// <summary>"Last First Middle".</summary>
    public string GetFullName() =>
        string.Join(" ", new[] { LastName, FirstName, MiddleName }.Where(x => !string.IsNullOrWhiteSpace(x)));

    /// <summary>"Last F. M.".</summary>
    public string GetLastNameWithInitials()
    {
        var initials = string.Concat(new[] { FirstName, MiddleName }
            .Where(x => !string.IsNullOrWhiteSpace(x))
            .Select(x => $"{char.ToUpperInvariant(x.Trim()[0])}."));
        return initials.Length == 0 ? LastName : $"{LastName} {initials}";
    }

    public Task AddToFavorite(Person person) => Change(() => { if (!Favorites.Contains(person)) Favorites.Add(person); });

    public Task AddToFavorite(OrgUnit orgUnit) => Change(() => { if (!FavoriteUnits.Contains(orgUnit)) FavoriteUnits.Add(orgUnit); });

    public Task RemoveFromFavorite(Person person) => Change(() => Favorites.Remove(person));

    public Task RemoveFromFavorite(OrgUnit orgUnit) => Change(() => FavoriteUnits.Remove(orgUnit));

    internal Task Change(Action change)
    {
        lock (_sync)
            change();
        return Task.CompletedTask;
    }

    public override string ToString() => GetFullName();
}
