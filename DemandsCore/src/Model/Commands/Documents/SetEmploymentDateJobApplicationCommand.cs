namespace Demands.Core.Model.Commands.Documents;

/// <summary>Sets the employment date of a job application. Callers only name this command (history icons); its fields are the document type's.</summary>
public class SetEmploymentDateJobApplicationCommand : DocumentCommand
{
}
