namespace Demands.Core.Model.Commands.Documents;

/// <summary>Registers the issue (dispatch) of an outgoing correspondence. Callers only name this command (history icons); its fields are the document type's.</summary>
public class RegisterIssueCorrespondenceCommand : DocumentCommand
{
}
