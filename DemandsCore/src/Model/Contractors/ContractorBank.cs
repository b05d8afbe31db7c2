/*
 * A contractor's bank, named with its БИК and correspondent account, shared by its accounts.
 */
namespace Demands.Core.Model.Contractors;

public class ContractorBank
{
    public string BankName { get; set; }

    /// <summary>БИК.</summary>
    public string BankIdentifierCode { get; set; }

    public string CorrespondentAccountNumber { get; set; }
}
