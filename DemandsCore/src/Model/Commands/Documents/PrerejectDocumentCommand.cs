namespace Demands.Core.Model.Commands.Documents;

/// <summary>Pre-rejects in a pre-approval slot.</summary>
public class PrerejectDocumentCommand : DocumentCommand
{
}
