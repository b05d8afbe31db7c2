/*
 * A displayable history row with a title, subtitles, an icon and the command history item behind
 * it. Subtitles has no default and may be null.
 */
using Demands.Application.View.DTO.DocumentLists;

namespace Demands.Application.View.DTO.DocumentDetails;

public class DocumentHistoryItemViewDTO : ViewDTO
{
    public string Title { get; set; }

    public string[] Subtitles { get; set; }

    public IconViewDTO Icon { get; set; }

    public CommandDocumentHistoryItemViewDTO CommandItem { get; set; }
}
