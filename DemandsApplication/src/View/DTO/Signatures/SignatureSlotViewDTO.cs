/*
 * One line of an implementors list: Id, title, subtitles, comment and icon. ToSignatureSlotViewDTO
 * produces it.
 */
using Demands.Application.View.DTO.DocumentLists;

namespace Demands.Application.View.DTO.Signatures;

public class SignatureSlotViewDTO : ViewDTO
{
	public Guid Id { get; set; }

	public string Title { get; set; }

	public string[] Subtitles { get; set; }

	public string Comment { get; set; }

	public IconViewDTO Icon { get; set; }
}
