/*
 * Loads the stored settings of all users in data form.
 */
using Demands.Core.Data.DTO;

namespace Demands.Core.Data.Interfaces;

public interface IUserSettingsDataService
{
    Task<List<UserSettingsDataDTO>> GetAll(CancellationToken ct);
}
