namespace Demands.Core.Model.Commands.Documents;

/// <summary>A coordinator finishes the coordination he was asked for (signs his empowerment slot).</summary>
public class FinishCoordinationDocumentCommand : DocumentCommand
{
}
