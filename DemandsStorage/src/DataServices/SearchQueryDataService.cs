/*
 * Loads the search queries that are not soft-deleted and converts them to DTOs in memory after the
 * database call.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Demands.Core.Data.DTO.Search;
using Demands.Core.Data.Interfaces;
using Demands.Storage.Model;
using Demands.Storage;
using Microsoft.EntityFrameworkCore;

namespace Demands.Storage.DataServices;

internal sealed class SearchQueryDataService : EFDataService, ISearchQueryDataService
{
	public async Task<List<SearchQueryDataDTO>> GetAll(CancellationToken ct)
	{
		return (await Context.SearchQueries.Where(x => !x.IsDeleted).ToListAsync(ct)).Select(x => x.ToDataDTO())
			.ToList();
	}

	public SearchQueryDataService(NoTrackingDemandsContext context) : base(context)
	{
	}
}
