using Demands.Core.Model.Organization;

namespace Demands.Core.Model.Commands.Documents;

/// <summary>Adds implementors to the document.</summary>
public class AddImplementationDocumentCommand : DocumentCommand
{
    public List<Appointment> Implementors { get; set; } = new();

    public DateTime? Deadline { get; set; }

    public string Comment { get; set; }
}
