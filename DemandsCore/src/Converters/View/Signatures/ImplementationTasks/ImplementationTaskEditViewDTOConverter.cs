/*
 * Configures the one-way AutoMapper map from an implementation task to its edit DTO. Five DTO
 * members are marked as ignored, so the mapping never fills them: Controllers, Verifier,
 * VerifierResponsible, Deadline and Implementors. They keep their default values unless code sets
 * them after mapping. Ignoring them also stops AutoMapper from trying to match them by name, and
 * keeps configuration validation from reporting them as unmapped. Every other member is matched by
 * AutoMapper's default naming conventions.
 */
#nullable disable
using AutoMapper;
using Demands.Application.View;
using Demands.Application.View.DTO;
using Demands.Application.View.DTO.Employees;
using Demands.Application.View.DTO.Signatures;
using Demands.Core.Model;
using Demands.Core.Model.Documents;
using Demands.Core.Model.Extensions;
using System;
using System.Collections.Generic;

namespace Demands.Core.Converters.View.Signatures.ImplementationTasks
{
  public class ImplementationTaskEditViewDTOConverter : AutomapperViewDTOConverter<ImplementationTask, ImplementationTaskEditViewDTO>
  {
    protected override void ConfigureToDTO(
      IMappingExpression<ImplementationTask, ImplementationTaskEditViewDTO> config)
    {
      // Calling Ignore on a member means a source property with the same name is never copied into
      // it.
      config.ForMember<List<AppointmentViewDTO>>((System.Linq.Expressions.Expression<Func<ImplementationTaskEditViewDTO, List<AppointmentViewDTO>>>) (x => x.Controllers), (Action<IMemberConfigurationExpression<ImplementationTask, ImplementationTaskEditViewDTO, List<AppointmentViewDTO>>>) (x => x.Ignore()));
      config.ForMember<AppointmentViewDTO>((System.Linq.Expressions.Expression<Func<ImplementationTaskEditViewDTO, AppointmentViewDTO>>) (x => x.Verifier), (Action<IMemberConfigurationExpression<ImplementationTask, ImplementationTaskEditViewDTO, AppointmentViewDTO>>) (x => x.Ignore()));
      config.ForMember<AppointmentViewDTO>((System.Linq.Expressions.Expression<Func<ImplementationTaskEditViewDTO, AppointmentViewDTO>>) (x => x.VerifierResponsible), (Action<IMemberConfigurationExpression<ImplementationTask, ImplementationTaskEditViewDTO, AppointmentViewDTO>>) (x => x.Ignore()));
      config.ForMember<DateTime?>((System.Linq.Expressions.Expression<Func<ImplementationTaskEditViewDTO, DateTime?>>) (x => x.Deadline), (Action<IMemberConfigurationExpression<ImplementationTask, ImplementationTaskEditViewDTO, DateTime?>>) (x => x.Ignore()));
      config.ForMember<List<DocumentImplementorViewDTO>>((System.Linq.Expressions.Expression<Func<ImplementationTaskEditViewDTO, List<DocumentImplementorViewDTO>>>) (x => x.Implementors), (Action<IMemberConfigurationExpression<ImplementationTask, ImplementationTaskEditViewDTO, List<DocumentImplementorViewDTO>>>) (x => x.Ignore()));
    }
  }
}
