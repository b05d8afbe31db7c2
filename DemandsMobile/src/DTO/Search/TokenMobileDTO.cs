/*
 * One search token: a string id, a negative flag, its definition and its text.
 */
namespace Demands.Mobile.DTO.Search
{
    public class TokenMobileDTO : MobileDTO
    {
        public string Id { get; set; }

        public bool IsNegative { get; set; }

        public TokenDefinitionMobileDTO Definition { get; set; }

        public string Text { get; set; }
    }
}
