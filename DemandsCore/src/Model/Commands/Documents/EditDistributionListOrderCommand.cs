namespace Demands.Core.Model.Commands.Documents;

/// <summary>Edits the distribution list of an order. Callers only name this command (history icons); its fields are the document type's.</summary>
public class EditDistributionListOrderCommand : DocumentCommand
{
}
