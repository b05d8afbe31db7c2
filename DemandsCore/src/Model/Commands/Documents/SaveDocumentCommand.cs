namespace Demands.Core.Model.Commands.Documents;

/// <summary>Saves (files) a finished document.</summary>
public class SaveDocumentCommand : DocumentCommand
{
}
