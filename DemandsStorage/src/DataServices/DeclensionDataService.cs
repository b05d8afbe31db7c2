/*
 * Loads the whole declension-corrections table, mapping each row to a DTO, through a context given
 * to the base service that reads without change tracking.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Demands.Common;
using Demands.Core.Data.DTO;
using Demands.Core.Data.Interfaces;
using Microsoft.EntityFrameworkCore;

namespace Demands.Storage.DataServices
{
    internal sealed class DeclensionDataService : EFDataService, IDeclensionDataService
    {
        public async Task<List<DeclensionCorrectionDataDTO>> GetAllCorrections()
        {
            // There is no filter or paging. The query materialises every row as a DTO.
            return await Context.DeclensionCorrections.AsNoTracking().Select(x => x.ToDataDTO()).ToListAsync();
        }

        public DeclensionDataService(NoTrackingDemandsContext context) : base(context)
        {
        }
    }
}
