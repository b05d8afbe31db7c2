/*
 * Holds search filter data: grouped token suggestions plus default and custom search queries. It
 * does not derive from ViewDTO, so it cannot go through the ToDTO/FromDTO helpers, which require
 * ViewDTO.
 */
using System.Collections.Generic;

namespace Demands.Application.View.DTO.Search
{

    public class SearchFilterViewDTO
    {
        public List<TokenGroupViewDTO> SuggestedTokens { get; set; }
        public List<SearchQueryViewDTO> DefaultSearchQueries { get; set; }
        public List<SearchQueryViewDTO> CustomSearchQueries { get; set; }

        public SearchFilterViewDTO()
        {
            SuggestedTokens = new List<TokenGroupViewDTO>();
            DefaultSearchQueries = new List<SearchQueryViewDTO>();
            CustomSearchQueries = new List<SearchQueryViewDTO>();
        }
    }
}
