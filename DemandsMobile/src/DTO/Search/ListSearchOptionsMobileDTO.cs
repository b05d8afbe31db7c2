/*
 * Holds a tab id, a token list created empty in the constructor, a group string, and Skip and
 * Count integers that default to zero.
 */
using System;
using System.Collections.Generic;

namespace Demands.Mobile.DTO.Search
{
    public class ListSearchOptionsMobileDTO
    {
        public Guid TabId { get; set; }

        public List<TokenMobileDTO> Tokens { get; set; }

        public string Group { get; set; }

        public int Skip { get; set; }

        public int Count { get; set; }

        public ListSearchOptionsMobileDTO()
        {
            Tokens = new List<TokenMobileDTO>();
        }
    }
}
