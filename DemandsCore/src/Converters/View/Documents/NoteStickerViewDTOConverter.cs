/*
 * Turns a Document into the note-sticker view for the current Profile. The sticker comes from
 * INoteStickerService, and its parameters are formatted by the document comment formatter.
 */
using AutoMapper;
using Demands.Application.View.DTO;
using Demands.Application.View.DTO.DocumentDetails;
using Demands.Core.Model.Documents;
using Demands.Services;
using Demands.Services.NoteStickers;

namespace Demands.Core.Converters.View.Documents;

public class NoteStickerViewDTOConverter : AutomapperViewDTOConverter<Document, NoteStickerViewDTO>
{
	#region utility
	/// <summary>
	/// Both services are looked up through Service&lt;T&gt; on each access rather than held in
	/// fields.
	/// </summary>
	private static IDocumentCommentFormatter CommentFormatter => Service<IDocumentCommentFormatter>.GetInstance();
	private static INoteStickerService NoteStickerService => Service<INoteStickerService>.GetInstance();
	#endregion

	public override void Configure(MapperConfigurationExpression config)
    {
        config.CreateMap<Document, NoteStickerViewDTO>().ConvertUsing(ToDTO);
    }

    private NoteStickerViewDTO ToDTO(Document self, NoteStickerViewDTO a)
    {
        var noteSticker = NoteStickerService.Get(self, Profile);
        // A document with no sticker for this profile maps to a null DTO instead of an empty one.
        if (noteSticker == null)
            return null;

         // Parameters are processed against the same document. Author stays null when the sticker
         // has none.
         return new NoteStickerViewDTO()
        {
            Date = noteSticker.Date,
            Author = noteSticker.Author?.ToViewDTO(),
            Text = noteSticker.Text,
            Parameters = CommentFormatter.Process(noteSticker.Parameters, self)
        };
    }
}
