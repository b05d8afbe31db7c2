namespace Demands.Core.Model.Commands.Documents;

/// <summary>Returns an order for correction. Callers only name this command (history icons); its fields are the document type's.</summary>
public class ReturnForCorrectionOrderCommand : DocumentCommand
{
}
