/*
 * Builds the read-only signature slot card for an implementation delegation: an assignee title,
 * subtitle lines, a state icon and a formatted comment. Only the entity-to-DTO direction is
 * configured, and one custom converter builds the whole DTO. The title and details helpers branch
 * on the same three assignment kinds (appointment, org unit, org group) and throw
 * InvalidOperationException when none applies. Dated texts are templates with bracketed tokens
 * that the activity text engine fills from the employees passed with them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Demands.Application.View;
using Demands.Application.View.DTO;
using Demands.Application.View.DTO.DocumentLists;
using Demands.Application.View.DTO.Signatures;
using Demands.Core.Model.Organization;
using Demands.Core.Model.Profiles;
using Demands.Core.Model.Signatures;
using Demands.Services.LanguageUtils;
using Demands.Services.PostNames;
using AutoMapper;
using Demands.Core.Model.Extensions;
using Demands.Services;

namespace Demands.Core.Converters.View.Signatures
{
	public class ImplementationDelegationSignatureSlotViewDTOConverter : AutomapperViewDTOConverter<ImplementationDelegation, SignatureSlotViewDTO>
	{
		private static IDocumentCommentFormatter CommentFormatter => Demands.Core.Service<IDocumentCommentFormatter>.GetInstance();

		private static IActivityTextEngine TextEngine => Demands.Core.Service<IActivityTextEngine>.GetInstance();
		private static IPostNameService PostNameService => Service<IPostNameService>.GetInstance();

		protected override bool OnlyConvertToDTO => true;

		protected override void ConfigureToDTO(IMappingExpression<ImplementationDelegation, SignatureSlotViewDTO> config)
		{
			base.ConfigureToDTO(config);
			// The custom converter creates the DTO itself, so any property that Convert does not
			// set keeps its default value.
			config.ConvertUsing(Convert);
		}

		private SignatureSlotViewDTO Convert(ImplementationDelegation delegation, SignatureSlotViewDTO a)
		{
			// The details and state lines always come first, in that order; the details line can
			// be null when an org unit has no boss.
			var subtitles = new List<string>
			{
				GetDetailsText(delegation),
				GetStateText(delegation)
			};
			// The registration line is added only for signatures made under a Gov profile.
			if (delegation.Signature?.SignerProfile?.Type == ProfileType.Gov)
				subtitles.Add(GetRegisteredText(delegation));
			// The deadline line needs a deadline, a stored state of Null, Approval or Started, and
			// a postponement whose state is at or below Approved. A null postponement makes the
			// lifted comparison false, so GetDeadlineText is never reached on null.
			if (delegation.Deadline.HasValue &&
				delegation.ImplementationState.In(ImplementationState.Null, ImplementationState.Approval, ImplementationState.Started) &&
				delegation.DeadlinePostponement?.State <= DeadlinePostponementState.Approved)
				subtitles.Add(delegation.DeadlinePostponement.GetDeadlineText());

			return new SignatureSlotViewDTO
			{
				Id = delegation.Id,
				Icon = IconViewDTO.ImplementationStates(delegation.ImplementationState),
				Title = GetTitle(delegation),
				Subtitles = subtitles.ToArray(),
				Comment = CommentFormatter.Process(delegation.Signature?.Comment, delegation.Slot.Document)
			};
		}

		private string GetTitle(ImplementationDelegation delegation)
		{
			// The checks run in this order, so the first matching assignment kind decides the
			// title.
			if (delegation.IsAssignedToAppointment())
				return delegation.Signer.Employee.GetFullName();
			if (delegation.IsAssignedToOrgUnit())
				return delegation.SignerOrgUnit.GetFullName();
			if (delegation.IsAssignedToOrgGroup())
				return delegation.SignerOrgGroup.Name;
			throw new InvalidOperationException();
		}

		private string GetDetailsText(ImplementationDelegation delegation)
		{
			if (delegation.IsAssignedToAppointment())
				return $"{PostNameService.GetFullPostNameWithOrganization(delegation.Signer, false)}, тел {delegation.Signer.Employee.Phones.ToCommaSeparatedString()}";
			if (delegation.IsAssignedToOrgUnit())
			{
				var boss = delegation.SignerOrgUnit.Boss;
				// A missing boss yields a null subtitle rather than an exception.
				return boss?.GetLastNameWithInitials();
			}
			if (delegation.IsAssignedToOrgGroup())
				return delegation.SignerOrgGroup.Description;
			throw new InvalidOperationException();
		}

		private string GetRegisteredText(ImplementationDelegation delegation)
		{
			// The time is formatted before the engine runs, with the day and the 24-hour hour
			// written without leading zeros and the month name taken from the current culture.
			var text = $"Зарегистрировал[e0] [0] {delegation.Signature.Time:d MMMM yyyy в H:mm}";
			return TextEngine.Format(text, null, delegation.Signature.SignerProfile.RealEmployee);
		}

		private string GetStateText(ImplementationDelegation delegation)
		{
			// The calculated state can differ from the stored ImplementationState, which drives
			// the icon and the deadline check.
			switch (delegation.GetCalculatedImplementationState())
			{
				case ImplementationState.Null:
				case ImplementationState.Approval:
					return TextEngine.Format($"Назначен[e0] {delegation.Date:d MMMM yyyy в H:mm}", delegation.Signer);
				case ImplementationState.Started:
					return TextEngine.Format($"Взял[e0] в работу {delegation.StartDate:d MMMM yyyy в H:mm}", delegation.Signer);
				case ImplementationState.Finished:
					// A finished delegation without a signature gets fixed text with no date.
					if (delegation.Signature == null)
						return "Исполнено";
					// For Honour or Presence profiles the template also uses the 1-indexed tokens,
					// and the profile's real employee is passed as the second argument.
					var format = delegation.Signature.SignerProfile.Type.In(ProfileType.Honour, ProfileType.Presence)
						? $"Исполнил[e1] [1] {delegation.Signature.Time:d MMMM yyyy в H:mm}"
						: $"Исполнил[e0] {delegation.Signature.Time:d MMMM yyyy в H:mm}";
					return TextEngine.Format(format, delegation.Signer, delegation.Signature.SignerProfile.RealEmployee);
				case ImplementationState.Refused:
					if (delegation.Signature == null)
						return "Отказано в исполнении";
					var refusedFormat = delegation.Signature.SignerProfile.Type.In(ProfileType.Honour, ProfileType.Presence)
						? $"Отказал[e1]ся от исполнения [1] {delegation.Signature.Time:d MMMM yyyy в H:mm}"
						: $"Отказал[e0]ся от исполнения {delegation.Signature.Time:d MMMM yyyy в H:mm}";
					return TextEngine.Format(refusedFormat, delegation.Signer, delegation.Signature.SignerProfile.RealEmployee);
				case ImplementationState.Cancelled:
					return "Исполнение отменено";
				default:
					// Any ImplementationState value that is not handled here makes the conversion
					// throw.
					throw new ArgumentOutOfRangeException("ImplementationState");
			}
		}
	}
}
