/*
 * Pairs a section id and a tab id with a token list, which the constructor starts empty so it is
 * not null.
 */
using System;
using System.Collections.Generic;

namespace Demands.Mobile.DTO.Search
{
    public class GetTabSuggestedTokensMobileDTO : MobileDTO
    {
        public Guid SectionId { get; set; }

        public Guid TabId { get; set; }

        public List<TokenMobileDTO> Tokens { get; set; }

        public GetTabSuggestedTokensMobileDTO()
        {
            Tokens = new List<TokenMobileDTO>();
        }
    }
}
