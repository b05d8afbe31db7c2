/*
 * Configures AutoMapper conversion between SearchQuery and its data DTO. The DTO carries only the
 * employee's id, and the reverse mapping rebuilds the Employee from that id through
 * Organization.ToEmployee. All other members follow the base class configuration.
 */
using AutoMapper;
using Demands.Core.Model;
using Demands.Core.Data.DTO.Search;
using Demands.Core.Model.Search;

namespace Demands.Core.Converters.Data
{
    public class SearchQueryDataDTOConverter : AutomapperDataDTOConverter<SearchQuery, SearchQueryDataDTO>
    {
        #region ---Base class overrides---

        protected override void ConfigureToDTO(IMappingExpression<SearchQuery, SearchQueryDataDTO> config)
        {
            base.ConfigureToDTO(config);

            // Flattens the employee reference to its id, which ConfigureFromDTO turns back into an
            // Employee.
            config.ForMember(x => x.EmployeeId, x => x.MapFrom((r, _) => r.Employee.Id));
        }

        protected override void ConfigureFromDTO(IMappingExpression<SearchQueryDataDTO, SearchQuery> config)
        {
            base.ConfigureFromDTO(config);

            config.ForMember(x => x.Employee, x => x.MapFrom((q, _) =>  Organization.ToEmployee (q.EmployeeId)));
        }

        #endregion
    }
}
