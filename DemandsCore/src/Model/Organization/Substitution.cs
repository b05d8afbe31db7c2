namespace Demands.Core.Model.Organization;

/// <summary>
/// A substitution: <see cref="Substitute"/> acts for the holder of <see cref="Appointment"/> from
/// <see cref="From"/> to <see cref="To"/> (whole days, both inclusive).
/// </summary>
public class Substitution
{
    public Substitution() : this(Guid.NewGuid())
    {
    }

    public Substitution(Guid id)
    {
        Id = id;
    }

    public Guid Id { get; set; }

    /// <summary>The appointment of the absent employee.</summary>
    public Appointment Appointment { get; set; }

    /// <summary>The employee acting for the absentee.</summary>
    public Employee Substitute { get; set; }

    public DateTime From { get; set; }
    public DateTime To { get; set; }

    /// <summary>Reason of the absence, e.g. vacation.</summary>
    public string Reason { get; set; }

    /// <summary>Number of the order that established the substitution.</summary>
    public string OrderNumber { get; set; }

    /// <summary>The employee who created the substitution; null when created by the system.</summary>
    public Guid? CreatorPersonId { get; set; }

    /// <summary>Substitutions created together share a batch id; empty when created alone.</summary>
    public Guid BatchId { get; set; }

    /// <summary>The substitute may see documents with a security classification.</summary>
    public bool CanAccessSecurityClassificationDocuments { get; set; }

    public override string ToString()
        => $"{Substitute?.GetLastNameWithInitials()} -> {Appointment?.Employee?.GetLastNameWithInitials()} ({Appointment?.PostName}) {From:dd.MM.yyyy}-{To:dd.MM.yyyy} [{Id}]";
}
