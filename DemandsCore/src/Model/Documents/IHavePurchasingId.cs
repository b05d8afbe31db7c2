namespace Demands.Core.Model.Documents;

/// <summary>A document that carries the id of a purchase in the purchasing management system.</summary>
public interface IHavePurchasingId
{
    string PurchasingId { get; }
}
