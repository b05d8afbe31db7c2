namespace Demands.Core.Model.Commands.Documents;

/// <summary>Starts the verification of an implemented document. Callers only name this command (history icons); its fields are the document type's.</summary>
public class StartVerificationCommand : DocumentCommand
{
}
