/*
 * Reads every document type configuration row through the no-tracking context and returns each as
 * a data DTO. The whole table is loaded first, so ToDataDTO runs in memory, not in SQL.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Demands.Core.Data.DTO;
using Demands.Core.Data.Interfaces;
using Demands.Storage.Model;
using Demands.Storage;
using Microsoft.EntityFrameworkCore;

namespace Demands.Storage.DataServices;

public class DocumentTypeConfigurationDataService(NoTrackingDemandsContext context)
	: EFDataService(context), IDocumentTypeConfigurationDataService
{
	public async Task<List<DocumentTypeConfigurationDataDTO>> GetAllAsync(CancellationToken ct = default)
	{
		return (await Context.DocumentTypeConfigurations.ToListAsync(ct)).Select(x => x.ToDataDTO()).ToList();
	}
}
