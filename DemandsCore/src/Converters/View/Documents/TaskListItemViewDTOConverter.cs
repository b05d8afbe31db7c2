/*
 * Builds the list-row view of a single task, in the to-DTO direction only. ToDTO first assembles
 * the badges: at most one for the deadline, followed by at most one for the implementation state.
 * It then fills the row, taking the document id and number from the task's DocumentListItem.
 */
using Demands.Application.View.DTO;
using Demands.Application.View.DTO.DocumentLists;
using Demands.Core.Model.Documents;
using Demands.Services;
using Demands.Services.Extensions;
using Demands.Core.Model.Extensions;
using Demands.Core.Model.Signatures;
using System.Collections.Generic;
using BadgeViewDTO = Demands.Application.View.DTO.DocumentLists.BadgeViewDTO;

namespace Demands.Core.Converters.View.Documents;

public class TaskListItemViewDTOConverter : AutomapperViewDTOConverter<TaskListItem, TaskListItemViewDTO>
{
	protected override bool OnlyConvertToDTO => true;

	protected override void ConfigureToDTO(AutoMapper.IMappingExpression<TaskListItem, TaskListItemViewDTO> config)
	{
		config.ConvertUsing(ToDTO);
	}

	private static TaskListItemViewDTO ToDTO(TaskListItem self, TaskListItemViewDTO a)
	{
		List<BadgeViewDTO> badges = [];

		if (self.Deadline.HasValue)
		{
			PaletteColorVariant deadlineColor = self.IsDeadlineExpired()
				? PaletteColorVariant.Error
				: self.IsPredeadlineExpired()
					? PaletteColorVariant.Warning
					: PaletteColorVariant.Primary;

			// An open task shows its due date in the computed color. A finished task shows a
			// warning only when it was finished on a later calendar day. A task due on 10 March
			// and done late on 10 March gets no deadline badge, while one done on 11 March gets
			// the warning.
			if (!self.TaskImplementedTime.HasValue)
			{
				badges.Add(new BadgeViewDTO($"до {self.Deadline.Value:d MMMM yyyy}", deadlineColor));
			}
			else if (self.TaskImplementedTime.Value.Date > self.Deadline.Value.Date)
			{
				badges.Add(new BadgeViewDTO("с нарушением срока", PaletteColorVariant.Warning));
			}
		}

		switch (self.ImplementationState)
		{
			case ImplementationState.Wait:
				// A waiting task gets a badge only while it is on verification; otherwise waiting
				// adds no state badge.
				if (self.VerificationState.In(VerificationState.OnVerification))
				{
					badges.Add(new BadgeViewDTO("На подтверждении"));
				}
				break;
			case ImplementationState.Failure:
				badges.Add(new BadgeViewDTO("отказ", PaletteColorVariant.Error));
				break;
			// Every other state shows days in work, counted from the task's own start time.
			default:
				badges.Add(new BadgeViewDTO(self.StartTime.GetDaysInWorkDurationString()));
				break;
		}

		// A missing title falls back to a generic label, and HasTitle records that. A numbered
		// task shows the document number followed by its own number, such as 15/2.
		return new TaskListItemViewDTO
		{
			Id = self.Id,
			Icon = IconViewDTO.ImplementationStates(self.ImplementationState),
			Title = self.Title.IsNullOrEmpty() ? "Работа по документу" : self.Title,
			HasTitle = !self.Title.IsNullOrEmpty(),
			Subtitle = $"{self.Responsible.OrgUnit.DisplayName}: {self.Responsible.Employee.GetLastNameWithInitials()}",
			
			DocumentId = self.DocumentListItem.Id,
			DocumentNumber = self.Number == null ? self.DocumentListItem.Number : $"{self.DocumentListItem.Number}/{self.Number}",
			IsDeadlineExpired = self.IsDeadlineExpired(),
			IsPredeadlineExpired = self.IsPredeadlineExpired(),
			Responsible = self.Responsible.ToViewDTO(),
			RootId = self.RootId,
			TaskImplementedTime = self.TaskImplementedTime,
			Badges = badges
		};
	}
}
