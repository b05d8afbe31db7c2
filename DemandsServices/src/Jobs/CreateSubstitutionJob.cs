namespace Demands.Services.Jobs;

/// <summary>A substitution to create in the org structure once the transaction that asked for it is done.</summary>
public class CreateSubstitutionJob : Job
{
    public Guid SubstitutionId { get; set; } = Guid.NewGuid();

    public Guid AbsenteeAppointmentId { get; set; }

    public Guid SubstituteEmployeeId { get; set; }

    public DateTime From { get; set; }

    public DateTime To { get; set; }

    public string Reason { get; set; }

    public string OrderNumber { get; set; }

    /// <summary>Groups substitutions created together (from one order).</summary>
    public Guid BatchId { get; set; }

    public bool CanAccessSecurityClassificationDocuments { get; set; }
}
