namespace Demands.Core.Model.Commands.Documents;

/// <summary>Adds implementors to the document.</summary>
public class AddImplementationDocumentCommand : DocumentCommand
{
}
