/*
 * A plain pair of title and subtitle strings.
 */
namespace Demands.Mobile.DTO
{
    public class PlateMobileDTO : MobileDTO
    {
        public string Title { get; set; }

        public string Subtitle { get; set; }
    }
}
