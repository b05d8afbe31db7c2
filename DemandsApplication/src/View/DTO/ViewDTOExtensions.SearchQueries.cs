/*
 * Maps search queries both ways and tabs one way. Because TabViewDTO derives from
 * SearchQueryViewDTO, a tab DTO can be passed to FromViewDTO, which still uses the
 * SearchQuery/SearchQueryViewDTO converter.
 */
using Demands.Application.View.DTO.Search;
using Demands.Core;
using Demands.Core.Model.Search;

namespace Demands.Application.View.DTO
{
    public static partial class ViewDTOExtensions
    {
        public static SearchQuery FromViewDTO(this SearchQueryViewDTO self)
        {
            return FromDTO<SearchQuery, SearchQueryViewDTO>(self);
        }

        public static SearchQueryViewDTO ToViewDTO(this SearchQuery self)
        {
            return ToDTO<SearchQuery, SearchQueryViewDTO>(self);
        }

        public static TabViewDTO ToViewDTO(this Tab self)
        {
            return ToDTO<Tab, TabViewDTO>(self);
        }

    }
}
