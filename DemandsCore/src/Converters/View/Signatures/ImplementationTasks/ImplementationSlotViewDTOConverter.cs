/*
 * Converts implementation slots to view DTOs and resolves DTOs or bare Guids back to slots,
 * through AutoMapper. Going out, each computed DTO member is filled by one of the private
 * resolvers below, which read the slot together with the current user's profile and appointment.
 * Coming in, the slot itself is looked up by id in the document's Implementation collection, so
 * the mapping context must carry that document under the "Document" item key. Most resolvers
 * return an empty list, an empty array or null when the slot has no Document.
 */
#nullable disable
using AutoMapper;
using Demands.Application.View;
using Demands.Application.View.DTO;
using Demands.Application.View.DTO.DocumentLists;
using Demands.Application.View.DTO.Signatures;
using Demands.Core.Converters.View;
using Demands.Core.Model;
using Demands.Core.Model.Documents;
using Demands.Core.Model.Extensions;
using Demands.Core.Model.Organization;
using Demands.Core.Model.Organization.OrgGroups;
using Demands.Core.Model.Signatures;
using Demands.Services;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;

namespace Demands.Core.Converters.View.Signatures.ImplementationTasks
{
  public class ImplementationSlotViewDTOConverter : BaseImplementationSlotViewDTOConverter<ImplementationSlot, ImplementationSlotViewDTO>
  {
    /// <summary>
    /// The source of this converter is already the slot, so the slot accessor used by the base
    /// class hands the source back unchanged.
    /// </summary>
    protected override Func<ImplementationSlot, ImplementationSlot> GetSlot => (Func<ImplementationSlot, ImplementationSlot>) (implementationSlot => implementationSlot);

    private static IEnumerable<IBadgesViewProvider> BadgesViewProviders => Service<IBadgesViewProvider>.GetAllInstances();

    private static ImplementationViewService ImplementationViewService => Service<ImplementationViewService>.GetInstance();

    public override void Configure(MapperConfigurationExpression config)
    {
      base.Configure(config);
      // A bare Guid becomes the matching slot of the document passed in the context items; it
      // yields null when no slot has that id.
      config.CreateMap<Guid, ImplementationSlot>().ConvertUsing((Func<Guid, ImplementationSlot, ResolutionContext, ImplementationSlot>) ((dto, x, c) => this.Get((Document) c.Items["Document"], new Guid?(dto))));
    }

    protected override void ConfigureToDTO(IMappingExpression<ImplementationSlot, ImplementationSlotViewDTO> config)
    {
      base.ConfigureToDTO(config);
      // Each computed member is bound to a resolver method below. Delegations resolves to a List
      // that is assigned to a read-only collection member, and DetailedViewImplementors resolves
      // to an array. VerificationSlot maps the domain slot, so a map from VerificationSlot to its
      // DTO must also be configured.
      config.ForMember<bool>((Expression<Func<ImplementationSlotViewDTO, bool>>) (x => x.HasDelegationForProfile), (Action<IMemberConfigurationExpression<ImplementationSlot, ImplementationSlotViewDTO, bool>>) (x => x.MapFrom<bool>(new Func<ImplementationSlot, ImplementationSlotViewDTO, bool>(this.HasDelegationForProfile)))).ForMember<Guid?>((Expression<Func<ImplementationSlotViewDTO, Guid?>>) (x => x.PersonnalDelegationTaskId), (Action<IMemberConfigurationExpression<ImplementationSlot, ImplementationSlotViewDTO, Guid?>>) (x => x.MapFrom<Guid?>(new Func<ImplementationSlot, ImplementationSlotViewDTO, Guid?>(this.GetPersonnalDelegationTaskId)))).ForMember<IReadOnlyCollection<ImplementationDelegationViewDTO>>((Expression<Func<ImplementationSlotViewDTO, IReadOnlyCollection<ImplementationDelegationViewDTO>>>) (x => x.Delegations), (Action<IMemberConfigurationExpression<ImplementationSlot, ImplementationSlotViewDTO, IReadOnlyCollection<ImplementationDelegationViewDTO>>>) (x => x.MapFrom<List<ImplementationDelegationViewDTO>>(new Func<ImplementationSlot, ImplementationSlotViewDTO, List<ImplementationDelegationViewDTO>>(this.GetDelegations)))).ForMember<Guid?>((Expression<Func<ImplementationSlotViewDTO, Guid?>>) (x => x.TaskId), (Action<IMemberConfigurationExpression<ImplementationSlot, ImplementationSlotViewDTO, Guid?>>) (x => x.MapFrom<Guid?>(new Func<ImplementationSlot, ImplementationSlotViewDTO, Guid?>(this.GetTaskId)))).ForMember<VerificationSlotViewDTO>((Expression<Func<ImplementationSlotViewDTO, VerificationSlotViewDTO>>) (x => x.VerificationSlot), (Action<IMemberConfigurationExpression<ImplementationSlot, ImplementationSlotViewDTO, VerificationSlotViewDTO>>) (x => x.MapFrom<VerificationSlot>(new Func<ImplementationSlot, ImplementationSlotViewDTO, VerificationSlot>(this.GetVerificationSlot)))).ForMember<List<BadgeViewDTO>>((Expression<Func<ImplementationSlotViewDTO, List<BadgeViewDTO>>>) (x => x.Badges), (Action<IMemberConfigurationExpression<ImplementationSlot, ImplementationSlotViewDTO, List<BadgeViewDTO>>>) (x => x.MapFrom<List<BadgeViewDTO>>(new Func<ImplementationSlot, ImplementationSlotViewDTO, List<BadgeViewDTO>>(this.GetBadges)))).ForMember<IReadOnlyCollection<SignatureSlotViewDTO>>((Expression<Func<ImplementationSlotViewDTO, IReadOnlyCollection<SignatureSlotViewDTO>>>) (x => x.DetailedViewImplementors), (Action<IMemberConfigurationExpression<ImplementationSlot, ImplementationSlotViewDTO, IReadOnlyCollection<SignatureSlotViewDTO>>>) (x => x.MapFrom<SignatureSlotViewDTO[]>(new Func<ImplementationSlot, ImplementationSlotViewDTO, SignatureSlotViewDTO[]>(this.GetDetailedViewImplementors))));
    }

    protected override void ConfigureFromDTO(IMappingExpression<ImplementationSlotViewDTO, ImplementationSlot> config)
    {
      base.ConfigureFromDTO(config);
      // ConvertUsing replaces member-by-member mapping, so no DTO values are copied onto the
      // domain. The result is the existing slot with the DTO's id, or null when the DTO is null or
      // no slot matches.
      config.ConvertUsing((Func<ImplementationSlotViewDTO, ImplementationSlot, ResolutionContext, ImplementationSlot>) ((dto, x, c) => this.Get((Document) c.Items["Document"], dto?.Id)));
    }

    /// <summary>
    /// Badges from every registered provider are merged and then sorted by ColorVariant. OrderBy is
    /// stable, so badges with equal variants keep their provider order.
    /// </summary>
    protected virtual List<BadgeViewDTO> GetBadges(ImplementationSlot slot, ImplementationSlotViewDTO a) => slot.Document == null ? new List<BadgeViewDTO>() : ImplementationSlotViewDTOConverter.BadgesViewProviders.SelectMany<IBadgesViewProvider, BadgeViewDTO>((Func<IBadgesViewProvider, IEnumerable<BadgeViewDTO>>) (x => x.GetBadges(slot.Document, slot, this.User.Profile))).OrderBy<BadgeViewDTO, PaletteColorVariant>((Func<BadgeViewDTO, PaletteColorVariant>) (x => x.ColorVariant)).ToList<BadgeViewDTO>();

    /// <summary>
    /// SingleOrDefault throws if two slots share the id. A null id matches no slot, because each
    /// slot id converted to Guid? is never null.
    /// </summary>
    private ImplementationSlot Get(Document document, Guid? id) => ((IEnumerable<ImplementationSlot>) document.Implementation).SingleOrDefault<ImplementationSlot>((Func<ImplementationSlot, bool>) (x => (Guid?) x.Id == id));

    /// <summary>
    /// Null when the slot has no document or no task.
    /// </summary>
    private Guid? GetTaskId(ImplementationSlot slot, ImplementationSlotViewDTO a) => slot.Document == null || slot.Task == null ? new Guid?() : new Guid?(slot.Task.Id);

    private VerificationSlot GetVerificationSlot(ImplementationSlot slot, ImplementationSlotViewDTO a) => slot.Document != null ? slot.GetVerificationSlot() : (VerificationSlot) null;

    /// <summary>
    /// True when at least one delegation can be carried out by the current profile, as decided by
    /// IsFulfilable.
    /// </summary>
    private bool HasDelegationForProfile(ImplementationSlot slot, ImplementationSlotViewDTO a) => slot.Delegations.Any<ImplementationDelegation>(new Func<ImplementationDelegation, bool>(this.IsFulfilable));

    /// <summary>
    /// A signed slot gives null. Otherwise the code takes this appointment's pending or started
    /// delegations that have a task, orders them by Date and keeps the last one. Of two delegations
    /// dated a day apart, the later one's task id is returned.
    /// </summary>
    private Guid? GetPersonnalDelegationTaskId(ImplementationSlot slot, ImplementationSlotViewDTO a) => slot.Signature != null ? new Guid?() : slot.GetDelegations(this.Profile.Appointment).Where<ImplementationDelegation>((Func<ImplementationDelegation, bool>) (x => x.IsPendingOrStarted())).Where<ImplementationDelegation>((Func<ImplementationDelegation, bool>) (x => x.Task != null)).OrderBy<ImplementationDelegation, DateTime>((Func<ImplementationDelegation, DateTime>) (x => x.Date)).LastOrDefault<ImplementationDelegation>()?.Task?.Id;

    /// <summary>
    /// The null-conditional also covers a null slot, which yields an empty array.
    /// </summary>
    private SignatureSlotViewDTO[] GetDetailedViewImplementors(ImplementationSlot slot, ImplementationSlotViewDTO a) => slot?.Document == null ? Array.Empty<SignatureSlotViewDTO>() : ImplementationSlotViewDTOConverter.ImplementationViewService.GetDetailedViewImplementors(slot.Document, slot, this.Profile);

    private List<ImplementationDelegationViewDTO> GetDelegations(
      ImplementationSlot slot,
      ImplementationSlotViewDTO a)
    {
      return slot.Delegations.Select<ImplementationDelegation, ImplementationDelegationViewDTO>((Func<ImplementationDelegation, ImplementationDelegationViewDTO>) (x => x.ToViewDTO())).ToList<ImplementationDelegationViewDTO>();
    }

    /// <summary>
    /// A delegation counts as fulfilable when its signer is the profile's employee or its signer
    /// org unit is the profile's org unit. Failing that, it counts when its signer org group's
    /// composition holds either the appointment id or that org unit id.
    /// </summary>
    private bool IsFulfilable(ImplementationDelegation d)
    {
      Guid id = this.Profile.Appointment.OrgUnit.Id;
      // A delegation without a Signer gives null here, and null never equals the employee id.
      Guid? signerEmployeeId = d.Signer?.Employee.Id;
      if (signerEmployeeId == this.Profile.Appointment.Employee.Id || d.SignerOrgUnit?.Id == id)
        return true;
      if (d.SignerOrgGroup == null)
        return false;
      // The composition is fetched from the service once for each delegation that reaches this
      // point, which only happens when there is a signer group.
      OrgGroupComposition composition = Service<IOrgGroupService>.GetInstance().GetComposition(d.SignerOrgGroup.Id);
      return composition.HasHolderId(this.Profile.Appointment.Id) || composition.HasHolderId(id);
    }
  }
}
