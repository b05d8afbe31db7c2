using Demands.Application.View.DTO;
using Demands.Application.View.DTO.RolesConfiguration.Substitutions;
using Demands.Core.Model.Organization;

namespace Demands.Application.View.QueryHandlers.Substitutions
{
    public sealed partial class SearchSubstitutionsQueryViewHandler
    {
        /// <summary>
        /// One list line per batch (the substitutions created together): the absentee and the
        /// whole period the batch covers.
        /// </summary>
        private static SubstitutionListItemViewDTO ToListItemViewDTO(Substitution[] batch)
        {
            var first = batch.First();
            return new SubstitutionListItemViewDTO
            {
                BatchId = first.BatchId,
                Absentee = first.Appointment?.Employee?.ToViewDTO(),
                From = batch.Min(x => x.From),
                To = batch.Max(x => x.To)
            };
        }
    }
}
