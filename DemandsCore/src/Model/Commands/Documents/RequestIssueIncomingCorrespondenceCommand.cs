namespace Demands.Core.Model.Commands.Documents;

/// <summary>Requests the issue of an incoming correspondence. Callers only name this command (history icons); its fields are the document type's.</summary>
public class RequestIssueIncomingCorrespondenceCommand : DocumentCommand
{
}
