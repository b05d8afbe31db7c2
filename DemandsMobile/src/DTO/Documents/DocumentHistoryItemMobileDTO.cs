/*
 * Carries one document history entry: a title, subtitle lines, an icon and a command item, each
 * null until assigned.
 */
namespace Demands.Mobile.DTO.Documents
{
    public class DocumentHistoryItemMobileDTO : MobileDTO
    {
        public string Title { get; set; } = default!;
        public string[] Subtitles { get; set; } = default!;
        public IconMobileDTO Icon { get; set; } = default!;
        public CommandDocumentHistoryItemMobileDTO CommandItem { get; set; } = default!;
    }
}
