/*
 * Chooses the print state template for an implementation slot: performed, or refused execution.
 * Any other implementation state yields an empty template.
 */
using Demands.Core.Model.Signatures;

namespace Demands.Core.Converters.Print.Signatures;

public class ImplementationSlotPrintDTOConverter : SignatureSlotPrintDTOConverter<ImplementationSlot>
{
	protected override string GetStateTemplate(ImplementationSlot slot)
	{
		switch (slot.ImplementationState)
		{
			case ImplementationState.Performered:
				return "исполнил[ending]";
			case ImplementationState.Refused:
				return "отказал[ending2] от исполнения";
			default:
				return "";
		}
	}
}
