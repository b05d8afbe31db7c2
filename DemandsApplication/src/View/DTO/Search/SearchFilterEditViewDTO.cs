/*
 * Carries what a search filter editor shows: every tag definition, a separate list of suggested
 * tag definitions, and the user's custom search queries. The constructor starts all three lists
 * empty, so a new instance never exposes a null list unless a caller sets one.
 */
using System.Collections.Generic;

namespace Demands.Application.View.DTO.Search {
    public class SearchFilterEditViewDTO : ViewDTO
    {
        /// <summary>
        /// Все тэги
        /// </summary>
        public List<TokenDefinitionViewDTO> AllTokenDefinitions { get; set; }

        /// <summary>
        /// Предлагаемые дополнительные тэги
        /// </summary>
        public List<TokenDefinitionViewDTO> SuggestedTokenDefinitions { get; set; }

        /// <summary>
        ///  Пользовательские поисковые запроссы
        /// </summary>
        public List<SearchQueryViewDTO> CustomSearchQueries { get; set; }

        public SearchFilterEditViewDTO()
        {
            AllTokenDefinitions = new List<TokenDefinitionViewDTO>();
            SuggestedTokenDefinitions = new List<TokenDefinitionViewDTO>();
            CustomSearchQueries = new List<SearchQueryViewDTO>();
        }
    }
}
