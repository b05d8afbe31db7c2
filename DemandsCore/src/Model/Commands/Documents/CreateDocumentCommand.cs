namespace Demands.Core.Model.Commands.Documents;

/// <summary>Checks and stores a new draft document; the first command of every document.</summary>
public class CreateDocumentCommand : EditBaseDocumentCommand
{
}
