/*
 * Builds verification badges for single implementation slots and for whole tasks. A waiting
 * verification on work in progress yields an "on verification" badge, shown as Minor when the
 * viewer is the verifier and as Important otherwise. A completed verification yields a "checked"
 * badge.
 */
using System.Collections.Generic;
using System.Linq;
using Solo.Toolbox.Extensions;
using Demands.Application.View.DTO.DocumentLists;
using Demands.Core.Model.Documents;
using Demands.Core.Model.Profiles;
using Demands.Core.Model.Signatures;
using Demands.Core.Model.Extensions;

namespace Demands.Application.View
{
	/// <summary> Провайдер представления баджей для задач адмнистративного согласования и утверждения </summary>
	public class VerificationBadgesViewProvider : IBadgesViewProvider
	{
		/// <summary> Возвращает список баджей подтверждения для слота реализации задачи </summary>
		public List<BadgeViewDTO> GetBadges(
			Document document, ImplementationSlot slot, Profile profile)
		{
			var badges = new List<BadgeViewDTO>();
			var verificationSlot = slot.GetVerificationSlot();

			if (verificationSlot == null)
			{
				return badges;
			}

			// Waiting and Verified exclude each other, so at most one badge is returned; a waiting
			// check only counts while the slot is still in progress.
			if (verificationSlot.VerificationState == VerificationState.Waiting && slot.ImplementationState == ImplementationState.In_progress)
			{
				// The viewer's own pending verification gets the Minor variant, and anyone else's
				// gets the Important one.
				var badge = verificationSlot.Owner == profile.Appointment ? new BadgeViewDTO("У вас на подтверждении", PaletteColorVariant.Minor) : new BadgeViewDTO("На подтверждении", PaletteColorVariant.Important);
				badges.Add(badge);
			}

			if (verificationSlot.VerificationState == VerificationState.Verified)
			{
				badges.Add(new BadgeViewDTO("Проверена", PaletteColorVariant.Success));
			}

			return badges;
		}

		/// <summary> Возвращает список баджей подтверждения для задачи </summary>
		public List<BadgeViewDTO> GetBadges(Document document, ImplementationTask task, Profile profile)
		{
			var badges = new List<BadgeViewDTO>();
			// Collects the verification slots of every implementation slot assigned to this task
			// and drops the slots that have none.
			var verificationSlots = document.Implementation.Where(x => x.Task == task).Select(x => x.GetVerificationSlot()).Where(x => x != null).ToList();

			if (verificationSlots.IsEmpty())
			{
				return badges;
			}

			// The task counts as checked only when every verification slot is Verified. For
			// example, one Verified slot and one Waiting slot fall through to the waiting case.
			if (verificationSlots.All(x => x!.VerificationState == VerificationState.Verified))
			{
				badges.Add(new BadgeViewDTO("Проверена", PaletteColorVariant.Success));
				return badges;
			}

			// Slots are matched by task id here. The badge needs at least one waiting verification
			// plus at least one implementation slot in progress; otherwise the list stays empty.
			var implementationSlots = document.Implementation.Where(x => x.Task?.Id == task.Id);

			if (verificationSlots.Any(x => x!.VerificationState == VerificationState.Waiting))
			{
				if (implementationSlots.Any(x => x.ImplementationState == ImplementationState.In_progress))
				{
					// Minor when the viewer's appointment is a member of any of the task's
					// verification slots, otherwise Important.
					var badge = verificationSlots.Any(x => x!.HasMember(profile.Appointment))
						? new BadgeViewDTO("У вас на подтверждении", PaletteColorVariant.Minor)
						: new BadgeViewDTO("На подтверждении", PaletteColorVariant.Important);
					badges.Add(badge);
				}
			}

			return badges;
		}
	}
}
