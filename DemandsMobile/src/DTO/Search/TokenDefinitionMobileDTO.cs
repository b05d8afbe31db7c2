/*
 * Holds three strings: a name, a display name and a description.
 */
namespace Demands.Mobile.DTO.Search
{
    public class TokenDefinitionMobileDTO : MobileDTO
    {
        public string Name { get; set; }

        public string DisplayName { get; set; }

        public string Description { get; set; }
    }
}
