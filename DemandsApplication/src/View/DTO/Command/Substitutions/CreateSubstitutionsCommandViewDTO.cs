/*
 * Command input carrying a batch of substitutions to create; the array defaults to empty rather
 * than null.
 */
using System;
using Demands.Application.View.DTO.RolesConfiguration.Substitutions;

namespace Demands.Application.View.DTO.Command.Substitutions
{
    public sealed class CreateSubstitutionsCommandViewDTO : CommandViewDTO
    {
        public SubstitutionViewDTO[] Substitutions { get; set; } = Array.Empty<SubstitutionViewDTO>();
    }
}
