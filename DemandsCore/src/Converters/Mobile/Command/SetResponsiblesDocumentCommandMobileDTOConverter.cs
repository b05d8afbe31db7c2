/*
 * Converts the set-responsibles document command to and from its mobile DTO on top of the shared
 * document command mapping. Going to the DTO, it derives capability flags from the document's type
 * and then, in AfterMap, blanks the comments on responsibles tied to the current user. Going from
 * the DTO, it builds each responsible's delegation id and leaves the delegation lists and auto
 * flag unmapped.
 */
using AutoMapper;
using Demands.Core.Model.Commands.Documents;
using Demands.Core.Model.DocumentTypes;
using Demands.Core.Model.Signatures;
using Demands.Mobile.DTO.Command.Document;
using Demands.Services;
using System;
using System.Linq;

namespace Demands.Core.Converters.Mobile.Command
{
	public class SetResponsiblesDocumentCommandMobileDTOConverter : DocumentCommandMobileDTOConverter<
		SetResponsiblesDocumentCommand, SetResponsiblesDocumentCommandMobileDTO>
	{
		/// <summary>
		/// Resolved on each access. AfterMap reads the current user's aggregated profiles from it.
		/// </summary>
		private static IUserService UserService => Service<IUserService>.GetInstance();

		public override void Configure(MapperConfigurationExpression config)
		{
			base.Configure(config);

			// Responsible to DTO skips IsAlreadyImplementing. The reverse map fills DelegationId
			// through GetDelegationId.
			config.CreateMap<SetResponsiblesDocumentCommand.Responsible, SetResponsiblesDocumentCommandMobileDTO.ResponsibleMobileDTO>()
				.ForMember(x => x.IsAlreadyImplementing, x => x.Ignore())
				.ReverseMap()
				.ForMember(x => x.DelegationId, x => x.MapFrom(GetDelegationId));
		}

		protected override void ConfigureToDTO(IMappingExpression<SetResponsiblesDocumentCommand, SetResponsiblesDocumentCommandMobileDTO> config)
		{
			base.ConfigureToDTO(config);
			config.ForMember(x => x.CanSetMultipleResponsibles, x => x.MapFrom(CanSetMultipleResponsibles))
				.ForMember(x => x.CanSetAutoImplement, x => x.MapFrom(CanSetAutoImplement))
				.ForMember(x => x.CanSetAllowImplement, x => x.MapFrom(CanSetAllowImplement))
				.ForMember(x => x.DefaultAllowDelegateOnBehalfOfGranter, x => x.MapFrom(GetDefaultAllowDelegateOnBehalfOfGranter))
				.AfterMap(AfterMap);
		}

		protected override void ConfigureFromDTO(IMappingExpression<SetResponsiblesDocumentCommandMobileDTO, SetResponsiblesDocumentCommand> config)
		{
			base.ConfigureFromDTO(config);
			config.ForMember(x => x.RemovedDelegations, x => x.Ignore());
			config.ForMember(x => x.NewDelegations, x => x.Ignore());
			config.ForMember(x => x.IsAutoDelegation, x => x.Ignore());
			// When the DTO has no Slot, the member is skipped, so the destination keeps its
			// existing Slot instead of being set to null.
			config.ForMember(x => x.Slot, x => x.PreCondition(s => s.Slot != null));
		}

		private bool? CanSetMultipleResponsibles(SetResponsiblesDocumentCommand command, SetResponsiblesDocumentCommandMobileDTO dto)
		{
			var document = command.Document;
			if (document == null)
			{
				return null;
			}

			// A document type that disables multiple implementation delegation yields false. A
			// missing document yields null, not false.
			return !document.Type.DisableMultipleImplementationDelegation;
		}

		private Guid GetDelegationId(SetResponsiblesDocumentCommandMobileDTO.ResponsibleMobileDTO dto, SetResponsiblesDocumentCommand.Responsible entity)
		{
			// Keeps the client's id when one is sent. Otherwise each mapping mints a fresh Guid,
			// so mapping the same id-less DTO twice gives two different ids.
			return dto.DelegationId ?? Guid.NewGuid();
		}

		private bool? CanSetAutoImplement(SetResponsiblesDocumentCommand command, SetResponsiblesDocumentCommandMobileDTO dto)
		{
			if (command.Document == null)
			{
				return null;
			}

			// True only for Optional. Every other behavior gives false.
			return command.Document.Type.AutoImplementBehavior == AutoImplementBehavior.Optional;
		}

		/// <summary>
		/// Returns null here. Derived converters can override this and CanSetAllowImplement to
		/// supply a value.
		/// </summary>
		protected virtual bool? GetDefaultAllowDelegateOnBehalfOfGranter(SetResponsiblesDocumentCommand command, SetResponsiblesDocumentCommandMobileDTO dto)
		{
			return null;
		}

		protected virtual bool? CanSetAllowImplement(SetResponsiblesDocumentCommand command, SetResponsiblesDocumentCommandMobileDTO dto)
		{
			return null;
		}

		private void AfterMap(SetResponsiblesDocumentCommand command, SetResponsiblesDocumentCommandMobileDTO dto)
		{
			var aggregatedUserEmployeeIds = UserService.User.AggregatedProfile.Profiles.Select(x => x.Employee.Id).ToHashSet();
			// The granter is the signer of the granter delegation when there is one. Otherwise it
			// is the slot owner, and it is null if any link in that chain is missing.
			var granterEmployeeId = (dto.GranterDelegation == null ? dto.Slot?.Owner?.Employee?.Id : dto.GranterDelegation?.Signer?.Employee?.Id);
			dto.Responsibles.ForEach(x =>
			{
				x.Comment = GetResponsibleComment(x);

				string GetResponsibleComment(SetResponsiblesDocumentCommandMobileDTO.ResponsibleMobileDTO responsible)
				{
					// A comment is cleared when any of the user's profile employees is the granter
					// or this responsible's employee. Other responsibles keep their comment.
					var isResponsibleMine = aggregatedUserEmployeeIds.Any(x => x == granterEmployeeId || x == responsible.Appointment?.Employee.Id);
					if (isResponsibleMine)
					{
						return string.Empty;
					}

					return responsible.Comment;
				}
			});
		}
	}
}
