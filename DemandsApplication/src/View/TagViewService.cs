/*
 * Builds the tag panel of a document view. It keeps only the tags whose holder is among those
 * returned by the user service, and it adds add-tag and remove-tag command drafts for the given
 * profile.
 */
using System.Linq;
using Demands.Application.View.CommandHandlers.Tags;
using Demands.Application.View.DTO;
using Demands.Application.View.DTO.DocumentDetails;
using Demands.Core;
using Demands.Core.Model;
using Demands.Core.Model.Profiles;
using Demands.Services;
using Demands.Services.Extensions;

namespace Demands.Application.View
{
	/// <summary> Сервис преобразования меток в представление </summary>
	public class TagViewService : ITagViewService
	{
		private IUserService _userService;

		/// <summary> Конструктор </summary>
		public TagViewService(IUserService userService)
		{
			_userService = userService;
		}

		/// <summary>
		/// Возвращает коллекцию меток документа для отображения в представлении
		/// </summary>
		public DocumentTagsViewDTO GetTags(DocumentDetails details, Profile profile)
		{
			// Holders visible to the current user; a tag is shown only when its holder id is in
			// this set.
			var tagScope = _userService.GetHolders();

			// Tags with no holder are skipped.
			var availableTags = details.Tags.Where(x => x.HolderId.HasValue && tagScope.Contains(x.HolderId.Value))
				.ToList();

			// Both handlers are fetched through Service<T> on every call and are used here only to
			// build command drafts for the document and profile.
			var addTagCommandHandler = Service<AddTagCommandViewHandler>.GetInstance();
			var removeTagCommandHandler = Service<RemoveTagCommandViewHandler>.GetInstance();

			return new DocumentTagsViewDTO
			{
				Values = availableTags.Select(t => t.ToViewDTO()).ToList(),
				AddTagCommand = addTagCommandHandler.CreateDraft(details.Document, profile),
				RemoveTagCommand = removeTagCommandHandler.CreateDraft(details.Document, profile)
			};
		}
	}
}
