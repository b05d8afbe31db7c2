/*
 * Holds a search term and the selected tokens, a list the constructor starts empty rather than
 * null.
 */
using System.Collections.Generic;

namespace Demands.Mobile.DTO.Search
{
    public class TokenSearchOptionsMobileDTO : MobileDTO
    {
        public string Term { get; set; }

        public List<TokenMobileDTO> SelectedTokens { get; set; }

        public TokenSearchOptionsMobileDTO()
        {
            SelectedTokens = new List<TokenMobileDTO>();
        }
    }
}
