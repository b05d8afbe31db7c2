/*
 * Reads periodic documents as DTOs from the no-tracking context. GetAll leaves out soft-deleted
 * rows in the query. Get looks up by Id without that filter and returns null when nothing matches.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Demands.Core.Data.DTO;
using Demands.Core.Data.Interfaces;
using Demands.Storage.Model;
using Demands.Storage;
using Microsoft.EntityFrameworkCore;

namespace Demands.Storage.DataServices;

internal class PeriodicDocumentDataService : EFDataService, IPeriodicDocumentDataService
{
	public PeriodicDocumentDataService(NoTrackingDemandsContext context) : base(context)
	{
	}

	public async Task<List<PeriodicDocumentDataDTO>> GetAll()
	{
		// ToDataDTO sits in the final projection, which EF Core evaluates on the client when it
		// cannot translate it.
		return await Context.PeriodicDocuments.Where(x => !x.IsDeleted).Select(x => x.ToDataDTO()).ToListAsync();
	}

	public async Task<PeriodicDocumentDataDTO> Get(Guid id)
	{
		var document = await Context.PeriodicDocuments.FirstOrDefaultAsync(x => x.Id == id);
		return document?.ToDataDTO() ?? null;
	}
}
