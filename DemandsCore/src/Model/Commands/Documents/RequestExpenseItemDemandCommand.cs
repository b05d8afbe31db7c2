namespace Demands.Core.Model.Commands.Documents;

/// <summary>Requests the expense item of a demand. Callers only name this command (history icons); its fields are the document type's.</summary>
public class RequestExpenseItemDemandCommand : DocumentCommand
{
}
