/*
 * Saves a declension correction by trimming it, converting it to a data DTO, recording a save
 * change, awaiting SaveChanges, then pushing the same DTO into DeclensionCache and returning a
 * model rebuilt from it.
 */
using Demands.Core;
using Demands.Core.Data.API;
using Demands.Core.Data.Extensions;
using Demands.Core.Model;
using Demands.Services.LanguageUtils.Declensions;
using DTO = Demands.Core.Data.DTO;

namespace Demands.Services.LanguageUtils;

public class DeclensionCorrectionService(DeclensionCache declensionCache)
{
	public async Task<DeclensionCorrection> Create(DeclensionCorrection correction)
	{
		correction.Trim();

		var dataDTO = correction.ToDataDTO();

		ChangeStorage.Add(
			new Demands.Core.Data.DTO.Changes.SaveDeclensionCorrectionChange
			{
				DeclensionCorrection = dataDTO,
			});

		await ChangeStorage.SaveChanges();

		// This runs only after the save has finished, so if SaveChanges throws, the cache is left
		// untouched.
		declensionCache.OnSaveCorrection(dataDTO);

		return dataDTO.FromDataDTO();
	}
}
