/*
 * Stores search queries through the generic entity handler, except that removal marks the
 * preloaded record as deleted instead of deleting its row.
 */
using Demands.Core.Data.DTO.Search;
using Demands.Core.Data.DTO.Changes;

namespace Demands.Storage.DataServices.Handlers
{
    public class SearchQueryChangeHandler: EntityChangeHandler<Model.SearchQueryRecord, SearchQueryDataDTO>
    {
        protected override void Remove(SearchQueryDataDTO dataDTO, DemandsContext context)
        {
	        Preload(dataDTO, context).IsDeleted = true;
        }
	}
}
