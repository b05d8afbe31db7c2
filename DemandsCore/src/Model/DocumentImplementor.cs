using Demands.Core.Model.Documents;
using Demands.Core.Model.Organization;

namespace Demands.Core.Model;

/// <summary>
/// An implementor planned for a document before its implementation slots exist: who does what
/// (the task) by when, who controls and who verifies the result.
/// </summary>
public class DocumentImplementor
{
    public Guid Id { get; set; } = Guid.NewGuid();

    /// <summary>Null when nobody could be chosen yet.</summary>
    public Appointment Appointment { get; set; }

    /// <summary>Purpose of the implementation slot to create.</summary>
    public string Purpose { get; set; }

    public DateTime? Deadline { get; set; }

    public ImplementationTask Task { get; set; }

    public List<Appointment> Controllers { get; set; } = new();

    public Appointment Verifier { get; set; }

    /// <summary>Who answers for the verification when the verifier delegates it.</summary>
    public Appointment VerifierResponsible { get; set; }
}
