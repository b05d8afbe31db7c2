namespace Demands.Core.Model.Commands.Documents;

/// <summary>Starts the implementation of a document. Callers only name this command (history icons); its fields are the document type's.</summary>
public class StartImplementationCommand : DocumentCommand
{
}
