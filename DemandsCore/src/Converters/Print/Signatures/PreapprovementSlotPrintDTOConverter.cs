/*
 * Gives a preapprovement slot the signed print template only when its state is Approved. Every
 * other state yields an empty template.
 */
using Demands.Core.Model.Signatures;

namespace Demands.Core.Converters.Print.Signatures;

public class PreapprovementSlotPrintDTOConverter : SignatureSlotPrintDTOConverter<PreapprovementSlot>
{
	protected override string GetStateTemplate(PreapprovementSlot slot)
	{
		if (slot.PreapprovementState == PreapprovementState.Approved)
		{
			return "подписал[ending]";
		}

		return "";
	}
}
