namespace Demands.Core.Model.Commands.Documents;

/// <summary>The author revokes the document.</summary>
public class RevokeDocumentCommand : DocumentCommand
{
    public string Comment { get; set; }
}
