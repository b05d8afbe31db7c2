/*
 * Reads every stored declension correction at once, in data form.
 */
using Demands.Core.Data.DTO;

namespace Demands.Core.Data.Interfaces;

public interface IDeclensionDataService
{
    Task<List<DeclensionCorrectionDataDTO>> GetAllCorrections();
}
