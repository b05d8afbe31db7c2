/*
 * Derives deadline-postponement badges for one implementation slot or for a whole task, as seen by
 * a given profile. For a proposed postponement, the initiator gets a neutral badge and the profile
 * whose Appointment is the decision maker gets a warning badge. An accepted postponement gets a
 * neutral "deadline moved" badge. Any other state gets no badge.
 */
using System.Collections.Generic;
using System.Linq;
using Demands.Application.View.DTO.DocumentLists;
using Demands.Core.Model.Documents;
using Demands.Core.Model.Profiles;
using Demands.Core.Model.Signatures;
using Demands.Services;

namespace Demands.Application.View;

public class DeadlinePostponementBadgesViewProvider : IBadgesViewProvider
{
	public List<BadgeViewDTO> GetBadges(
		Document document,
		ImplementationSlot slot,
		Profile profile)
	{
		// Required because the private GetBadges reads DeadlinePostponement without a null check.
		if (slot.DeadlinePostponement == null)
			return [];
		return GetBadges(slot, profile);
	}

	public List<BadgeViewDTO> GetBadges(Document document, ImplementationTask task, Profile profile)
	{
		var slots = document.Implementation.Where(x => x.Task == task && x.DeadlinePostponement != null);
		if (slots.Any())
		{
			// Only the first proposed postponement among the task's slots is checked. The
			// initiator wins over the decision maker, and a profile that is neither falls through
			// to the accepted check.
			var slot = slots.FirstOrDefault(x => x.DeadlinePostponement.State is DeadlinePostponementState.Proposed)?.DeadlinePostponement;
			if (slot is { State: DeadlinePostponementState.Proposed })
			{
				if (Equals(slot.Initiator, profile))
					return
					[
						PostponementProposedNeutral(),
					];
				if (slot.DecisionMaker == profile.Appointment)
					return
					[
						PostponementProposedWarning(),
					];
			}

			if (slots.Any(x => x.DeadlinePostponement.State is DeadlinePostponementState.Accepted))
				return
				[
					PostponementAccepted(),
				];
		}

		return [];
	}

	private static List<BadgeViewDTO> GetBadges(ImplementationSlot slot, Profile profile)
	{
		var result = new List<BadgeViewDTO>();

		var postponement = slot.DeadlinePostponement;

		if (!postponement.State.In(DeadlinePostponementState.Proposed, DeadlinePostponementState.Accepted))
			return result;

		if (postponement.State is DeadlinePostponementState.Accepted)
			result.Add(PostponementAccepted());
		if (postponement.State is DeadlinePostponementState.Proposed)
		{
			// Unlike the task overload, a profile that is both initiator and decision maker gets
			// both badges here.
			if (Equals(postponement.Initiator, profile))
				result.Add(PostponementProposedNeutral());
			if (postponement.DecisionMaker == profile.Appointment)
				result.Add(PostponementProposedWarning());
		}

		return result;
	}

	private static BadgeViewDTO PostponementProposedWarning()
	{
		return new BadgeViewDTO("Запрошен перенос", PaletteColorVariant.Warning);
	}

	private static BadgeViewDTO PostponementProposedNeutral()
	{
		return new BadgeViewDTO("Запрошен перенос", PaletteColorVariant.Neutral);
	}

	private static BadgeViewDTO PostponementAccepted()
	{
		return new BadgeViewDTO("Срок перенесён", PaletteColorVariant.Neutral);
	}
}
