namespace Demands.Core.Model.Commands.Documents;

/// <summary>Accepts a correspondence for issue (dispatch). Callers only name this command (history icons); its fields are the document type's.</summary>
public class AcceptIssueCorrespondenceCommand : DocumentCommand
{
}
