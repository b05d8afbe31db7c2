/*
 * Produces the note sticker DTO shown with a document for the current profile. The sticker service
 * is asked for the sticker of this document and Profile, and its date, text, author and parameters
 * are copied over.
 */
using Demands.Core.Model.Documents;
using Demands.Services.NoteStickers;
using Demands.Mobile.DTO;
using Demands.Application.Mobile;
using Demands.Core.Model.Extensions;

namespace Demands.Core.Converters.Mobile
{
	public class NoteStickerMobileDTOConverter : AutomapperMobileDTOConverter<Document, NoteStickerMobileDTO>
	{
		private static INoteStickerService NoteStickerService => Service<INoteStickerService>.GetInstance();

		public override void Configure(AutoMapper.MapperConfigurationExpression config)
		{
			config.CreateMap<Document, NoteStickerMobileDTO>().ConvertUsing(ToDTO);
		}

		private NoteStickerMobileDTO ToDTO(Document self, NoteStickerMobileDTO a)
		{
			var noteSticker = NoteStickerService.Get(self, Profile);

			// No sticker gives a null DTO; the author is likewise optional.
			if (noteSticker == null) return null;
			var dto = new NoteStickerMobileDTO
			{
				Date = noteSticker.Date,
				Text = noteSticker.Text,
				Author = noteSticker.Author?.ToMobileDTO(),
				Parameters = noteSticker.Parameters
			};
			return dto;
		}
	}
}
