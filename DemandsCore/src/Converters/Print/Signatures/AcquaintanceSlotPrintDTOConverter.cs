/*
 * Gives an acquainted slot its print state template, and gives every other acquaintance state an
 * empty template.
 */
using Demands.Core.Model.Signatures;

namespace Demands.Core.Converters.Print.Signatures;

public class AcquaintanceSlotPrintDTOConverter : SignatureSlotPrintDTOConverter<AcquaintanceSlot>
{
	protected override string GetStateTemplate(AcquaintanceSlot slot)
	{
		if (slot.AcquaintanceState == AcquaintanceState.Acquainted)
		{
			return "ознакомил[ending2]";
		}

		return "";
	}
}
