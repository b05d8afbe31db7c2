namespace Demands.Core.Model.Commands.Documents;

/// <summary>Deletes a draft document.</summary>
public class DeleteDocumentCommand : DocumentCommand
{
}
