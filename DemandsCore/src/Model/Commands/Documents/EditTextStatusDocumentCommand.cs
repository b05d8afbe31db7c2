namespace Demands.Core.Model.Commands.Documents;

/// <summary>Changes the free-text status of the document.</summary>
public class EditTextStatusDocumentCommand : DocumentCommand
{
}
