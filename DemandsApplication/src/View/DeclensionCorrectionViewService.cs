/*
 * Lets the view layer read, propose, save and delete declension corrections held in
 * DeclensionCache. Reads come straight from the cache and are mapped from data DTO to model to
 * view DTO. Proposals call the declension service for each case and store nothing. Saves and
 * removals go through ChangeStorage first and reach the cache only after SaveChanges completes.
 */
using System;
using Demands.Core.Data.DTO;
using Demands.Core.Data.DTO.Changes;
using Demands.Services;
using Demands.Application.View.DTO;
using System.Linq;
using System.Threading.Tasks;
using System.Collections.Generic;
using Demands.Core;
using System.Diagnostics.CodeAnalysis;
using Demands.Core.Data.API;
using Demands.Core.Data.Extensions;
using Demands.Core.Model;
using Demands.Services.LanguageUtils.Declensions;

namespace Demands.Application.View
{
	public sealed class DeclensionCorrectionViewService
	{
		private readonly DeclensionCache _declensionCache;
		private readonly IDeclensionService _declensionService;

		public DeclensionCorrectionViewService(DeclensionCache declensionCache, IDeclensionService declensionService)
		{
			_declensionCache = declensionCache;
			_declensionService = declensionService;
		}

		[SuppressMessage("ArchitectureRules", "DV2005:Explicit usage of entity constructor not allowed")]
		public DeclensionCorrectionViewDTO GetCorrection(Guid id)
			=> _declensionCache.GetCachedCorrection(id).FromDataDTO().ToViewDTO();

		public List<DeclensionCorrectionViewDTO> GetAllPhraseCorrections()
			=> GetAllCacheRecords(TextType.Phrase);

		/// <summary>
		/// Gathers corrections for six name-related text types into one list, in the order called.
		/// The list returned for the first type serves as the accumulator.
		/// </summary>
		public List<DeclensionCorrectionViewDTO> GetAllNamePartCorrections()
		{
			var firstNames = GetAllCacheRecords(TextType.FirstName);
			firstNames.AddRange(GetAllCacheRecords(TextType.PositionName));
			firstNames.AddRange(GetAllCacheRecords(TextType.GenitiveFirstName));
			firstNames.AddRange(GetAllCacheRecords(TextType.DativeFirstName));
			firstNames.AddRange(GetAllCacheRecords(TextType.AccusativeFirstName));
			firstNames.AddRange(GetAllCacheRecords(TextType.PrepositionalFirstName));
			return firstNames;
		}

		[SuppressMessage("ArchitectureRules", "DV2005:Explicit usage of entity constructor not allowed")]
		public DeclensionCorrectionViewDTO GetProposal(TextType textType, string text)
			=> new DeclensionCorrectionViewDTO
			{
				Id = Guid.NewGuid(),
				TextType = textType,
				Nominative = text,
				Genitive = _declensionService.Text(textType, text, DeclensionCase.Genitive),
				Dative = _declensionService.Text(textType, text, DeclensionCase.Dative),
				Accusative = _declensionService.Text(textType, text, DeclensionCase.Accusative),
				Instrumental = _declensionService.Text(textType, text, DeclensionCase.Instrumental),
				Prepositional = _declensionService.Text(textType, text, DeclensionCase.Prepositional)
			};

		public async Task<DeclensionCorrectionViewDTO> RemoveCorrection(Guid id)
		{
			// An unknown id returns null without touching storage or the cache.
			var dataDto = _declensionCache.GetCachedCorrection(id);
			if (dataDto == null)
				return null;

			ChangeStorage.Delete(dataDto);
			await ChangeStorage.SaveChanges(SaveIsolationLevel.ReadUncommitted);

			// The cache is updated only after SaveChanges returns. If saving throws, the cached
			// record remains.
			_declensionCache.OnRemoveCorrection(dataDto);

			return dataDto.FromDataDTO().ToViewDTO();
		}

		public async Task<DeclensionCorrectionViewDTO> SaveCorrection(DeclensionCorrectionViewDTO viewDTO)
		{
			// An empty Id marks a new correction. The new Guid is written back into the caller's
			// viewDTO.
			if (viewDTO.Id == Guid.Empty)
				viewDTO.Id = Guid.NewGuid();

			var correction = viewDTO.FromViewDTO();
			// Trimming happens on the model before conversion, so both the stored and the cached
			// data hold the trimmed form.
			correction.Trim();

			var dataDTO = correction.ToDataDTO();
			ChangeStorage.Add(new SaveDeclensionCorrectionChange { DeclensionCorrection = dataDTO});
			await ChangeStorage.SaveChanges(SaveIsolationLevel.ReadUncommitted);

			_declensionCache.OnSaveCorrection(dataDTO);

			// The result is rebuilt from the saved data DTO, so it reflects the trimming rather
			// than echoing the input.
			return dataDTO.FromDataDTO().ToViewDTO();
		}

		private List<DeclensionCorrectionViewDTO> GetAllCacheRecords(TextType textType)
			=> _declensionCache.GetAllCacheRecords(textType).Select(x => x.FromDataDTO().ToViewDTO()).ToList();
	}
}
