namespace Demands.Core.Model.Commands.Documents;

/// <summary>Sends the document to coordination. Callers only name this command (history icons); its fields are the document type's.</summary>
public class CoordinateDocumentCommand : DocumentCommand
{
}
