namespace Demands.Core.Model.Commands.Documents;

/// <summary>Rejects a correspondence sent for issue (dispatch). Callers only name this command (history icons); its fields are the document type's.</summary>
public class RejectIssueCorrespondenceCommand : DocumentCommand
{
}
