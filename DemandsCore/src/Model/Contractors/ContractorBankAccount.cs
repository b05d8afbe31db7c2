/*
 * One contractor account number; Bank starts as an empty ContractorBank.
 */
namespace Demands.Core.Model.Contractors;

public class ContractorBankAccount
{
    public ContractorBank Bank { get; set; } = new();

    public string AccountNumber { get; set; }
}
