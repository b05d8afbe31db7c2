/*
 * Reads registries from the no-tracking context. GetAll loads every row and converts each one in
 * memory. Get fetches the first row with a matching Id and converts it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Demands.Core.Data.DTO.Registries;
using Demands.Core.Data.Interfaces;
using Demands.Storage.Model;
using Demands.Storage;
using Microsoft.EntityFrameworkCore;

namespace Demands.Storage.DataServices;

public class RegistryDataService(NoTrackingDemandsContext context)
	: EFDataService(context), IRegistryDataService
{
	public async Task<List<RegistryDataDTO>> GetAll(CancellationToken ct = default)
	{
		return (await Context.Registries.ToListAsync(ct)).Select(x => x.ToDataDTO()).ToList();
	}

	public async Task<RegistryDataDTO> Get(Guid id, CancellationToken ct = default)
	{
		RegistryRecord r = await Context.Registries.FirstOrDefaultAsync(x => x.Id == id, ct);
		return r.ToDataDTO();
	}
}
