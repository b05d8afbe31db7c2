/*
 * Loads every user settings row from the no-tracking context and converts each to a DTO in memory
 * once the query completes.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Demands.Core.Data.Interfaces;
using Demands.Core.Data.DTO;
using Demands.Storage;
using Microsoft.EntityFrameworkCore;

namespace Demands.Storage.DataServices;

internal sealed class UserSettingsDataService : EFDataService, IUserSettingsDataService
{
	public async Task<List<UserSettingsDataDTO>> GetAll(CancellationToken ct)
	{
		return (await Context.UserSettings.ToListAsync(ct)).Select(x => x.ToDataDTO()).ToList();
	}

	public UserSettingsDataService(NoTrackingDemandsContext context) : base(context)
	{
	}
}
