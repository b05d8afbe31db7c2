// Stands in for OrgStructure (OrgStructure.Model), the client library of the org-structure service, which no package registry serves.
namespace OrgStructure.Model;

/// <summary>
/// Substitutions of the organisation. Changes are applied to the loaded organisation only.
/// </summary>
public class SubstitutionCollection : EntityCollection<Substitution>
{
    internal SubstitutionCollection(Organization organization) : base(organization)
    {
    }

    /// <summary>
    /// Creates the substitutions; the substitute and the appointment must be known, otherwise nothing
    /// is created and <see cref="KeyNotFoundException"/> is thrown.
    /// </summary>
    public Task Create(IEnumerable<CreateSubstitutionRequest> requests)
    {
        var created = requests.Select(x => new Substitution(Organization, x.SubstitutionId)
        {
            Person = Organization.People[x.PersonId],
            Appointment = Organization.FindAppointment(x.AppointmentId)
                          ?? throw new KeyNotFoundException($"Appointment {x.AppointmentId} is not in the organization"),
            From = x.From,
            To = x.To,
            OrderNumber = x.OrderNumber,
            Reason = x.Reason,
            CreatorPersonId = x.CreatorPersonId,
            BatchId = x.BatchId,
            CanAccessSecurityClassificationDocuments = x.CanAccessSecurityClassificationDocuments
        }).ToList();

        created.ForEach(Put);
        return Task.CompletedTask;
    }

    public Task Remove(IEnumerable<Substitution> substitutions)
    {
        foreach (var substitution in substitutions)
            RemoveById(substitution.Id);
        return Task.CompletedTask;
    }

    /// <summary>Substitutions that have not ended yet.</summary>
    public IReadOnlyList<Substitution> GetActualOnly() => this.Where(x => x.IsActual()).ToList();

    /// <summary>Substitutions for the appointment that cover today.</summary>
    public IReadOnlyList<Substitution> GetActualForAppointment(Guid appointmentId) =>
        this.Where(x => x.Appointment.Id == appointmentId && x.IsCurrent()).ToList();
}
