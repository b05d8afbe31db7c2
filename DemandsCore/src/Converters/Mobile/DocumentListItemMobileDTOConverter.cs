/*
 * Builds the compact list-row DTO that the mobile client shows for a document, in one direction
 * only. AutoMapper hands each DocumentListItem to ToDTO, which fills both the flat fields and the
 * left, middle and right plates from the same source values. Model enums are carried over to the
 * mobile enums by member name through Enum.Parse, so a model member with no same-named mobile
 * member throws. GetStateIcons builds the row's badge list in a fixed order: classification,
 * deadlines, discussion, acquaintance, preapproval, implementation, coordination, then
 * attachments.
 */
using Demands.Core.Model.Extensions;
using Demands.Mobile.DTO;
using Demands.Mobile.DTO.Documents;
using Demands.Services.Extensions;
using System;
using System.Collections.Generic;
using Demands.Core.Model.Signatures;
using Demands.Core.Model;
using Demands.Core.Model.Documents;
using DocumentState = Demands.Mobile.DTO.Documents.DocumentState;
using SecurityClassification = Demands.Mobile.DTO.SecurityClassification;

namespace Demands.Core.Converters.Mobile
{
	public class DocumentListItemMobileDTOConverter : AutomapperMobileDTOConverter<DocumentListItem, DocumentListItemMobileDTO>
	{
		/// <summary>
		/// Marks this converter as model-to-DTO only; this class supplies no reverse mapping.
		/// </summary>
		protected override bool OnlyConvertToDTO => true;

		protected override void ConfigureToDTO(AutoMapper.IMappingExpression<DocumentListItem, DocumentListItemMobileDTO> config)
		{
			// ConvertUsing replaces member-by-member mapping, so every DTO value comes from ToDTO
			// and the destination argument it receives is ignored.
			config.ConvertUsing(ToDTO);
		}

		private static DocumentListItemMobileDTO ToDTO(DocumentListItem self, DocumentListItemMobileDTO a)
		{
			// A local state, when present, overrides the server state only for the icons; the
			// number and draft label still follow State.
			DocumentState? localState = self.LocalState.HasValue ? (DocumentState?)Enum.Parse(typeof(DocumentState), self.LocalState.ToString()) : null;
			DocumentState state = (DocumentState)Enum.Parse(typeof(DocumentState), self.State.ToString());

			// Most values appear twice, once in a flat field and once in the plate layout (Icon
			// and LeftIcon, DocumentNumber and LeftPlate.Title, and so on). GetStateIcons runs
			// twice, so the two icon lists are separate objects. Only MiddlePlate.Title falls back
			// to the type name when Title is blank or whitespace.
			return new DocumentListItemMobileDTO
			{
				Id = self.Id,
				SortOrder = self.SortOrder,
				Icon = IconMobileDTO.DocumentStates(localState ?? state),
				DocumentNumber = state == DocumentState.Draft ? "черновик" : self.Number,
				DocumentTypeHint = self.DocumentTypeHint,
				Title = self.Title,
				Subtitle = self.Subtitle,
				States = GetStateIcons(self),
				Date = self.CreateDate.ToString("d MMMM yyyy"),
				Author = self.Author.GetLastNameWithInitials(),

				LeftIcon = IconMobileDTO.DocumentStates(localState ?? state),
				LeftPlate = new PlateMobileDTO
				{
					Title = state == DocumentState.Draft ? "черновик" : self.Number,
					Subtitle = self.DocumentTypeHint
				},
				MiddlePlate = new PlateMobileDTO
				{
					Title = self.Title.IsNullOrWhiteSpace() ? self.Type.Name : self.Title,
					Subtitle = self.Subtitle
				},
				MiddleIcons = GetStateIcons(self),
				RightPlate = new PlateMobileDTO
				{
					Title = self.CreateDate.ToString("d MMMM yyyy"),
					Subtitle = self.Author.GetLastNameWithInitials()
				}
			};
		}

		/// <summary>
		/// Returns a new list on each call, with icons in the order the checks run; a document that
		/// meets no condition yields an empty list.
		/// </summary>
		private static List<IconMobileDTO> GetStateIcons(DocumentListItem self)
		{
			var icons = new List<IconMobileDTO>();

			SecurityClassification securityClassification = (SecurityClassification)Enum.Parse(typeof(SecurityClassification), self.SecurityClassification.ToString());
			IconMobileDTO securityClassificationIcon = securityClassification switch
			{
				SecurityClassification.Internal => IconMobileDTO.SecurityClassificationInternal,
				SecurityClassification.Confidential => IconMobileDTO.SecurityClassificationConfidential,
				_ => null,
			};
			// Only Internal and Confidential produce an icon; every other classification maps to
			// null and is skipped.
			if (securityClassificationIcon != null)
			{
				icons.Add(securityClassificationIcon);
			}
			// The deadline and pre-deadline checks are independent, so both icons can appear
			// together.
			if (self.IsDeadlineExpired())
			{
				icons.Add(IconMobileDTO.Expired);
			}
			if (self.IsPredeadlineExpired())
			{
				icons.Add(IconMobileDTO.WillExpiredSoon);
			}
			// Unread messages take precedence over the plain count: with 3 unread out of 10, only
			// the unread icon carrying 3 is added.
			if (self.UnreadDiscussionMessagesCount > 0)
			{
				icons.Add(IconMobileDTO.UnreadDiscussionMessages(self.UnreadDiscussionMessagesCount));
			}
			else if (self.DiscussionMessagesCount > 0)
			{
				icons.Add(IconMobileDTO.DiscussionMessages(self.DiscussionMessagesCount));
			}
			if (self.AcquaintanceProgress == AcquaintanceProgress.InProgress)
			{
				icons.Add(IconMobileDTO.AcquaintanceInProgress);
			}
			if (self.AcquaintanceProgress == AcquaintanceProgress.Completed)
			{
				icons.Add(IconMobileDTO.AcquaintanceCompleted);
			}
			// Null progress and unlisted values add nothing here, as in the two switches below.
			switch (self.PreapprovementProgress)
			{
				case PreapprovementProgress.Approving:
					icons.Add(IconMobileDTO.PreapprovementApproving);
					break;
				case PreapprovementProgress.ApprovingAndApproved:
					icons.Add(IconMobileDTO.PreapprovementApprovingAndApproved);
					break;
				case PreapprovementProgress.ApprovingAndRejected:
					icons.Add(IconMobileDTO.PreapprovementApprovingAndRejected);
					break;
				case PreapprovementProgress.Approved:
					icons.Add(IconMobileDTO.PreapprovementApproved);
					break;
				case PreapprovementProgress.Rejected:
					icons.Add(IconMobileDTO.PreapprovementRejected);
					break;
				case null:
				default:
					break;
			}
			switch (self.ImplementationProgress)
			{
				case ImplementationProgress.NotStarted:
					icons.Add(IconMobileDTO.ImplementationNotStarted);
					break;
				case ImplementationProgress.Implementation:
					icons.Add(IconMobileDTO.ImplementationImplementing);
					break;
				case ImplementationProgress.Implemented:
					icons.Add(IconMobileDTO.ImplementationImplemented);
					break;
				case ImplementationProgress.Refused:
					icons.Add(IconMobileDTO.ImplementationRefused);
					break;
				case ImplementationProgress.ImpelementedAndRefused:
					icons.Add(IconMobileDTO.ImplementationImplementedAndRefused);
					break;
				case null:
				default:
					break;
			}
			switch (self.CoordinationProgress)
			{
				case EmpowermentProgress.Reconciling:
					icons.Add(IconMobileDTO.CoordinationInProgress);
					break;
				case EmpowermentProgress.Reconciled:
					icons.Add(IconMobileDTO.CoordinationFinished);
					break;
				case null:
				default:
					break;
			}
			if (self.AttachmentsCount > 0)
			{
				icons.Add(IconMobileDTO.Attachments(self.AttachmentsCount));
			}

			return icons;
		}
	}
}
