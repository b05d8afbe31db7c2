namespace Demands.Core.Model.Commands.Documents;

/// <summary>Sends the document for approval: the approval slots start.</summary>
public class SendToApprovementDocumentCommand : SendToApprovementBaseDocumentCommand
{
    /// <summary>The number given to the document when it is sent (by the server).</summary>
    public Demands.Core.Model.DocumentTypes.DocumentNumber DocumentNumber { get; set; }
}
