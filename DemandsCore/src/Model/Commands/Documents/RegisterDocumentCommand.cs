namespace Demands.Core.Model.Commands.Documents;

/// <summary>Registers the document (gives it a number).</summary>
public class RegisterDocumentCommand : DocumentCommand
{
}
