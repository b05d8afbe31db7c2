/*
 * Returns the sections whose profile id is among the given holder ids, loaded from the no-tracking
 * context and converted to DTOs in memory.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Demands.Core.Data.DTO.Search;
using Demands.Core.Data.Interfaces;
using Demands.Storage.Model;
using Demands.Storage;
using Microsoft.EntityFrameworkCore;

namespace Demands.Storage.DataServices;

internal sealed class SectionDataService : EFDataService, ISectionDataService
{
	public async Task<List<SectionDataDTO>> Get(IEnumerable<Guid> holdersIds)
	{
		// Copying into a set drops duplicate ids and enumerates the input once, before the query
		// uses it.
		var ids = holdersIds.ToHashSet();
		return (await Context.Sections.Where(x => ids.Contains(x.ProfileId)).ToListAsync()).Select(x => x.ToDataDTO())
			.ToList();
	}

	public SectionDataService(NoTrackingDemandsContext context) : base(context)
	{
	}
}
