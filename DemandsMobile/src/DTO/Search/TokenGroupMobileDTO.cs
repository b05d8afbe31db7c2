/*
 * Groups tokens under one definition; the constructor starts Tokens as an empty list, while
 * Definition stays null until set.
 */
using System.Collections.Generic;

namespace Demands.Mobile.DTO.Search
{
    public class TokenGroupMobileDTO : MobileDTO
    {
        public TokenDefinitionMobileDTO Definition { get; set; }

        public List<TokenMobileDTO> Tokens { get; set; }

        public TokenGroupMobileDTO()
        {
            Tokens = new List<TokenMobileDTO>();
        }
    }
}
