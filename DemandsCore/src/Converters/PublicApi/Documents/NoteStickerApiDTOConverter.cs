/*
 * Maps a Document to NoteStickerApiDTO with a custom converter instead of member mapping. The
 * converter fetches the sticker for the document and the converter's Profile through the
 * note-sticker service, then builds the DTO by hand from the sticker's date, author, text and
 * parameters.
 */
using AutoMapper;
using Demands.Application.Api;
using Demands.Core.Model;
using Demands.Core.Model.Documents;
using Demands.Core.Model.Organization;
using Demands.DTO.DocumentDetails;
using Demands.Services.NoteStickers;

namespace Demands.Core.Converters.PublicApi.Documents;

public class NoteStickerApiDTOConverter : AutomapperApiDTOConverter<Document, NoteStickerApiDTO>
{
	private static INoteStickerService NoteStickerService => Service<INoteStickerService>.GetInstance();

	/// <summary>
	/// The override does not call the base, so this single map is all it registers.
	/// </summary>
	public override void Configure(MapperConfigurationExpression config)
	{
		config.CreateMap<Document, NoteStickerApiDTO>()
		      .ConvertUsing(ToDTO);
	}

	private NoteStickerApiDTO ToDTO(Document self, NoteStickerApiDTO a)
	{
		NoteSticker noteSticker = NoteStickerService.Get(self, Profile);
		// A document with no sticker for this profile maps to null rather than an empty DTO. A
		// missing author likewise leaves Author null.
		if (noteSticker == null)
		{
			return null;
		}

		return new NoteStickerApiDTO
		{
			Date = noteSticker.Date,
			Author = noteSticker.Author?.ToApiDTO(),
			Text = noteSticker.Text,
			Parameters = noteSticker.Parameters
		};
	}
}
