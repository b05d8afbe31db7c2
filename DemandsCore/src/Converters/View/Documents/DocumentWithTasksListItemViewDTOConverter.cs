/*
 * Builds the list-row view of a document together with its tasks, in the to-DTO direction only.
 * ToDTO copies the identity and the deadline flags, and maps each task through its own ToViewDTO.
 * It hands the badges to CreateBadges, which uses the same two deadline checks to choose a color.
 */
using AutoMapper;
using Demands.Application.View.DTO;
using Demands.Application.View.DTO.DocumentLists;
using Demands.Core.Model;
using Demands.Core.Model.Documents;
using Demands.Services.Extensions;
using System;
using System.Collections.Generic;
using System.Linq;
using BadgeViewDTO = Demands.Application.View.DTO.DocumentLists.BadgeViewDTO;

namespace Demands.Core.Converters.View.Documents;

public class DocumentWithTasksListItemViewDTOConverter : AutomapperViewDTOConverter<DocumentListItem, DocumentWithTasksListItemViewDTO>
{
	protected override bool OnlyConvertToDTO => true;

	protected override void ConfigureToDTO(IMappingExpression<DocumentListItem, DocumentWithTasksListItemViewDTO> config)
	{
		config.ConvertUsing(ToDTO);
	}
	
	private static DocumentWithTasksListItemViewDTO ToDTO(DocumentListItem self, DocumentWithTasksListItemViewDTO a)
	{
		// A draft shows a fixed draft label instead of its number. The expiry flags come from the
		// same extension checks that color the deadline badge.
		return new DocumentWithTasksListItemViewDTO()
		{
			Id = self.Id,
			DocumentNumber = self.State == DocumentState.Draft ? "черновик" : self.Number,
			Title = self.Title,
			Subtitle = self.Type.Name,
			IsDeadlineExpired = self.IsDeadlineExpired(),
			IsPredeadlineExpired = self.IsPredeadlineExpired(),
			Badges = CreateBadges(self),
			Tasks = self.Tasks.Select(x => x.ToViewDTO()).ToList(),
		};
	}

	private static IReadOnlyCollection<BadgeViewDTO> CreateBadges(DocumentListItem self)
	{
		List<BadgeViewDTO> badges = [];

		if (self.Deadline.HasValue)
		{
			// An expired deadline takes priority over the pre-deadline: a document past both gets
			// Error, one past only the pre-deadline gets Warning, and any other gets Primary.
			PaletteColorVariant deadlineColor = self.IsDeadlineExpired()
				? PaletteColorVariant.Error
				: self.IsPredeadlineExpired()
					? PaletteColorVariant.Warning
					: PaletteColorVariant.Primary;

			badges.Add(new BadgeViewDTO($"до {self.Deadline:d MMMM yyyy}", deadlineColor));
		}

		// Days in work are counted from the earliest start time among the document's tasks.
		DateTime? taskStartTime = self.Tasks.Min(x => x.StartTime);

		badges.Add(new BadgeViewDTO(taskStartTime.GetDaysInWorkDurationString()));

		return badges;
	}
}
