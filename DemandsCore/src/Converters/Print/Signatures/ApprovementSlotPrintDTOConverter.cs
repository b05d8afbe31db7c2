/*
 * Chooses the print state template for an approvement slot: signed, rejected, or refused to
 * consider. Any other approvement state yields an empty template.
 */
using Demands.Core.Model.Signatures;

namespace Demands.Core.Converters.Print.Signatures;

public class ApprovementSlotPrintDTOConverter : SignatureSlotPrintDTOConverter<ApprovementSlot>
{
	protected override string GetStateTemplate(ApprovementSlot slot)
	{
		switch (slot.ApprovementState)
		{
			case ApprovementState.Approved:
				return "подписал[ending]";
			case ApprovementState.Rejected:
				return "отклонил[ending]";
			case ApprovementState.Refused:
				return "отказал[ending2] от рассмотрения";
			default:
				return "";
		}
	}
}
