namespace Demands.Core.Model.Commands.Documents;

/// <summary>An implementor asks to postpone the deadline.</summary>
public class RequestDeadlinePostponementDocumentCommand : DocumentCommand
{
}
