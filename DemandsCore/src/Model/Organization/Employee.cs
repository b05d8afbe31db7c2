namespace Demands.Core.Model.Organization;

/// <summary>
/// A person of the organisation as Demands sees it: name, contacts, appointments, signatures,
/// procurations. Instances are built from the org structure and shared by everyone reading the view.
/// </summary>
public class Employee : Entity, IPerson
{
    public string ExternalId { get; set; }

    public string FirstName { get; set; }
    public string MiddleName { get; set; }
    public string LastName { get; set; }
    public Gender Gender { get; set; }

    public string Email { get; set; }
    public string DomainLogin { get; set; }
    public string Snils { get; set; }
    public List<string> Phones { get; set; } = new();

    /// <summary>
    /// The appointments of the person given by the org structure; each one tells by its dates
    /// whether it is in force (see <see cref="ActiveAppointments"/>).
    /// </summary>
    public List<Appointment> Appointments { get; set; } = new();

    public List<EmployeeContract> Contracts { get; set; } = new();
    public List<EmployeeDigitalSignature> DigitalSignatures { get; set; } = new();
    public Facsimile Facsimile { get; set; }

    /// <summary>Procurations issued to this employee (the employee acts as proxy).</summary>
    public List<Procuration> ProxyProcurations { get; set; } = new();

    /// <summary>Procurations this employee signed as granter.</summary>
    public List<Procuration> GranterProcurations { get; set; } = new();

    /// <summary>
    /// The appointment marked main among the active ones; failing that the first active one, and
    /// for a fired employee the main (or latest) of the past ones.
    /// </summary>
    public Appointment MainAppointment
    {
        get
        {
            var active = Appointments.Where(x => x.IsActive).ToList();
            if (active.Count > 0)
                return active.FirstOrDefault(x => x.IsMain) ?? active[0];

            return Appointments.FirstOrDefault(x => x.IsMain)
                   ?? Appointments.OrderByDescending(x => x.To ?? DateTime.MaxValue).FirstOrDefault();
        }
    }

    /// <summary>
    /// The person left the organisation (as the org structure says). A person may also be not
    /// fired and hold no appointment.
    /// </summary>
    public bool IsFired { get; set; }

    /// <summary>
    /// The active appointment of this employee in the given unit, or null.
    /// </summary>
    public Appointment GetAppointmentInOrgUnit(OrgUnit orgUnit)
    {
        if (orgUnit == null)
            return null;

        var inUnit = Appointments.Where(x => x.OrgUnit == orgUnit).ToList();
        return inUnit.Where(x => x.IsActive).OrderByDescending(x => x.IsMain).FirstOrDefault()
               ?? inUnit.OrderByDescending(x => x.IsMain).FirstOrDefault();
    }

    /// <summary>"Иванов Иван Иванович".</summary>
    public string GetFullName() => JoinParts(LastName, FirstName, MiddleName);

    /// <summary>"Иванов И.И.".</summary>
    public string GetLastNameWithInitials()
    {
        var initials = GetInitials();
        return initials.Length == 0 ? (LastName ?? string.Empty).Trim() : JoinParts(LastName, initials);
    }

    /// <summary>"И.И. Иванов".</summary>
    public string GetInitialsWithLastName()
    {
        var initials = GetInitials();
        return initials.Length == 0 ? (LastName ?? string.Empty).Trim() : JoinParts(initials, LastName);
    }

    /// <summary>
    /// The search term matches the name: every word of the term starts one of the name parts
    /// (last, first, middle name), ignoring case and "ё"/"е"; initials like "И.И." count as words.
    /// </summary>
    public bool MatchesByFullName(string term)
    {
        if (string.IsNullOrWhiteSpace(term))
            return true;

        static string Normalize(string s) => (s ?? string.Empty).Trim().ToLowerInvariant().Replace('ё', 'е');

        var parts = new[] { LastName, FirstName, MiddleName }.Select(Normalize).Where(x => x.Length > 0).ToList();
        var words = term.Split(new[] { ' ', ',', '.' }, StringSplitOptions.RemoveEmptyEntries).Select(Normalize);
        return words.All(w => parts.Any(p => p.StartsWith(w, StringComparison.Ordinal)));
    }

    private string GetInitials()
    {
        static string Initial(string part) => string.IsNullOrWhiteSpace(part) ? string.Empty : part.Trim()[0] + ".";
        return Initial(FirstName) + Initial(MiddleName);
    }

    private static string JoinParts(params string[] parts)
        => string.Join(" ", parts.Where(x => !string.IsNullOrWhiteSpace(x)).Select(x => x.Trim()));

    public override string ToString() => GetFullName();
}
