/*
 * Keeps declension corrections in memory in two maps: one by id, and one per TextType keyed by
 * nominative text compared case-insensitively. Initialize must run before any other member,
 * because it builds both maps from all stored corrections and they are null until then. The save
 * and remove hooks keep both maps in step with storage. The lookups then read the maps without
 * going back to storage.
 */
using System.Collections.Concurrent;
using Demands;
using Demands.Common;
using Demands.Core;
using Demands.Core.Data.DTO;
using Demands.Core.Data.Interfaces;
using Demands.Core.Model;
using Microsoft.Extensions.DependencyInjection;
using Solo.Toolbox.Extensions;

namespace Demands.Services.LanguageUtils.Declensions;

public class DeclensionCache(IServiceScopeFactory serviceScopeFactory)
{
	public async Task Initialize(CancellationToken ct)
	{
		using var scope = serviceScopeFactory.CreateScope();
		var declensionDataService = scope.ServiceProvider.GetService<IDeclensionDataService>()!;

		var correctionDtos = await declensionDataService.GetAllCorrections();

		var correctionsByPhraseType = correctionDtos.GroupBy(x => x.TextType);

		// Each TextType that EnumUtils.GetAll returns gets its own cache, empty when no stored
		// correction has that type, so indexing by one of those types in the other methods finds
		// an entry.
		_cacheByTextType = EnumUtils.GetAll<TextType>().Select(x =>
		{
			var declensionCorrections = correctionsByPhraseType.FirstOrDefault(g => g.Key == x) ??
			                            Enumerable.Empty<DeclensionCorrectionDataDTO>();

			return (PhraseType: x, Corrections: declensionCorrections);
		}).ToDictionary(x => x.PhraseType, x => new TextTypeCache(x.Corrections))
			.ToConcurrentDictionary();

		// ToDictionary throws if two stored corrections share an id.
		_correctionByIdMap = correctionDtos.ToDictionary(x => x.Id).ToConcurrentDictionary();
	}

	public void OnSaveCorrection(DeclensionCorrectionDataDTO dataDto)
	{
		// An entry with the same id is replaced, so re-saving a correction overwrites the cached
		// one.
		_correctionByIdMap.AddOrUpdate(dataDto.Id, _ => dataDto, (_, _) => dataDto);

		_cacheByTextType[dataDto.TextType].AddOrUpdate(dataDto);
	}

	public void OnRemoveCorrection(DeclensionCorrectionDataDTO dataDto)
	{
		// When the id is not cached, the per-type map is left alone as well.
		if (!_correctionByIdMap.TryRemove(dataDto.Id, out _))
			return;

		_cacheByTextType[dataDto.TextType].TryRemove(dataDto);
	}

	public List<DeclensionCorrectionDataDTO> GetAllCacheRecords(TextType textType)
	{
		return _cacheByTextType[textType].GetAll();
	}

	public DeclensionCorrectionDataDTO? GetCachedCorrection(Guid id)
	{
		return _correctionByIdMap.GetOrDefault(id);
	}

	/// <summary>
	/// Returns an empty string, not null, when no correction of that type matches the text. The
	/// match ignores case, so "abc" and "ABC" find the same entry.
	/// </summary>
	public string GetDeclension(string text, DeclensionCase declensionCase, TextType textType = TextType.Person)
	{
		var dataDTO = _cacheByTextType[textType].GetOrDefault(text);

		if (dataDTO is null)
			return string.Empty;
		return GetDeclension(dataDTO, declensionCase);
	}

	private static string GetDeclension(DeclensionCorrectionDataDTO dataDTO, DeclensionCase declensionCase)
	{
		// Picks the stored form for the case; any enum value not listed throws.
		return declensionCase switch
		{
			DeclensionCase.Nominative => dataDTO.Nominative,
			DeclensionCase.Genitive => dataDTO.Genitive,
			DeclensionCase.Dative => dataDTO.Dative,
			DeclensionCase.Accusative => dataDTO.Accusative,
			DeclensionCase.Instrumental => dataDTO.Instrumental,
			DeclensionCase.Prepositional => dataDTO.Prepositional,
			_ => throw new ArgumentOutOfRangeException(nameof(declensionCase), declensionCase, null),
		};
	}

	private ConcurrentDictionary<TextType, TextTypeCache> _cacheByTextType = null!;
	private ConcurrentDictionary<Guid, DeclensionCorrectionDataDTO> _correctionByIdMap = null!;

	private class TextTypeCache
	{
		public TextTypeCache(IEnumerable<DeclensionCorrectionDataDTO> declensionCorrections)
		{
			// TryAdd keeps the first correction for each nominative and drops later duplicates in
			// the stored list, whereas AddOrUpdate replaces an existing entry.
			declensionCorrections.ForEach(x => CorrectionByNominativeMap.TryAdd(key: x.Nominative, value: x));
		}

		private ConcurrentDictionary<string, DeclensionCorrectionDataDTO> CorrectionByNominativeMap { get; } = new(
			StringComparer.OrdinalIgnoreCase);

		public DeclensionCorrectionDataDTO? GetOrDefault(string nominative)
		{
			return CorrectionByNominativeMap.GetOrDefault(nominative);
		}

		public void AddOrUpdate(DeclensionCorrectionDataDTO dataDto)
		{
			CorrectionByNominativeMap.AddOrUpdate(dataDto.Nominative, _ => dataDto, (_, _) => dataDto);
		}

		public bool TryRemove(DeclensionCorrectionDataDTO dataDto)
		{
			return CorrectionByNominativeMap.TryRemove(dataDto.Nominative, out _);
		}

		public List<DeclensionCorrectionDataDTO> GetAll()
		{
			// Returns a new list, so later changes to the cache do not alter what the caller
			// holds.
			return CorrectionByNominativeMap.Values.ToList();
		}
	}
}
