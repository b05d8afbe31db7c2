namespace Demands.Core.Model.Commands.Documents;

/// <summary>Undoes the last edit of a document's card.</summary>
public class RevertEditDocumentCommand : DocumentCommand
{
}
