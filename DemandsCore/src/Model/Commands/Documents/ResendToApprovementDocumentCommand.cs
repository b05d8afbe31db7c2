namespace Demands.Core.Model.Commands.Documents;

/// <summary>Sends a rejected or returned document for approval again.</summary>
public class ResendToApprovementDocumentCommand : SendToApprovementBaseDocumentCommand
{
}
