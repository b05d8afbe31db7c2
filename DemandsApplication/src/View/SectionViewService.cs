using System.Collections.Generic;
using System.Linq;
using AutoMapper;
using Demands.Application.View.DTO;
using Demands.Application.View.DTO.DocumentDetails;
using Demands.Application.View.DTO.Search;
using Demands.Core.Model;
using Demands.Services;
using Demands.Services.Search;
using System.Threading.Tasks;
using System.Threading;


namespace Demands.Application.View
{
	/// <summary> Сервис обработки форм документов </summary>
	public class SectionViewService : BaseService
	{
		private readonly DocumentSearchService _documentSearchService;

		/// <summary> Конструктор </summary>
		public SectionViewService(DocumentSearchService documentSearchService)
		{
			_documentSearchService = documentSearchService;
		}

		/// <summary> Получение подсказок для поиска </summary>
		public async Task<List<TokenGroupViewDTO>> GetSuggestedTokens(IEnumerable<Demands.Core.Model.Search.TokenDefinition> suggestedDefinitions, IEnumerable<Demands.Core.Model.Search.IToken> filterTokens,
			CancellationToken ct)
		{
			// At most 50 suggestions are requested.
			var result = await _documentSearchService.GetSuggestedTokens(filterTokens, suggestedDefinitions, limit: 50, ct);

			// Groups keep their names, and each value becomes its TokenViewDTO.
			return result.Select(t => new TokenGroupViewDTO() { GroupName = t.GroupName, Values = t.Values.Select(v => v.ToViewDTO()).ToList() }).ToList();
		}
	}
}
