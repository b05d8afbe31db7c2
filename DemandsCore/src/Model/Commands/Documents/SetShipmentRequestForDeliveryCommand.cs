namespace Demands.Core.Model.Commands.Documents;

/// <summary>Sets a shipment request for delivery. Callers only name this command (history icons); its fields are the document type's.</summary>
public class SetShipmentRequestForDeliveryCommand : DocumentCommand
{
}
