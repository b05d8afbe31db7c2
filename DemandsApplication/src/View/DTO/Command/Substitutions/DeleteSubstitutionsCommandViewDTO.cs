/*
 * Command input listing substitution ids to delete; defaults to an empty array.
 */
using System;

namespace Demands.Application.View.DTO.Command.Substitutions
{
    public sealed class DeleteSubstitutionsCommandViewDTO : CommandViewDTO
    {
        public Guid[] Ids { get; set; } = Array.Empty<Guid>();
    }
}
