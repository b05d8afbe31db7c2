/*
 * Adds and removes the current user's own tags on documents. Both methods write through TagStorage
 * and commit with ChangeStorage.SaveChangesAsync. Only after the save do they update DocumentCache
 * and queue a document-tokens-changed job.
 */
using Demands.Core.Data.API;
using Demands.Core.Model;
using Demands.Mobile.DTO;
using Demands.Services;
using Demands.Services.Exceptions;
using Demands.Services.Extensions;
using Demands.Services.Jobs;
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace Demands.Application.Mobile.Services
{
	public class TagMobileService : BaseService
	{
		private IUserService userService;
		private DocumentCache documentCache;
		private IDocumentService documentService;

		public TagMobileService(IUserService userService, DocumentCache documentCache, IDocumentService documentService)
		{
			this.userService = userService;
			this.documentCache = documentCache;
			this.documentService = documentService;
		}

		public async Task<TagMobileDTO> Add(TagMobileDTO request, CancellationToken ct)
		{
			if (request.Text.IsNullOrWhiteSpace())
			{
				throw new ValidationException();
			}

			var document = await documentService.Get(request.DocumentId);
			document.GetProfileAndEnsureAccess(userService.User.AggregatedProfile);

			// Trimming and lowercasing make " Urgent " and "urgent" the same tag.
			var normalizedTagText = request.Text.Trim().ToLowerInvariant();
			var existingTags = await TagStorage.GetByDocument(request.DocumentId, userService.GetHolders());
			// Only tags held by the current real employee are checked for duplicates, so the same
			// text held by another holder does not block creation.
			var tag = existingTags.Where(x => x.HolderId == userService.User.RealEmployeeId).FirstOrDefault(x => x.Text == normalizedTagText);

			if (tag is not null)
			{
				// A duplicate returns null rather than the existing tag, so callers must handle
				// null.
				return null;
			}

			tag = new Tag()
			{
				DocumentId = request.DocumentId,
				Text = normalizedTagText,
				HolderId = userService.User.RealEmployeeId,
				HolderType = Core.Model.HolderType.Employee
			};

			TagStorage.Create(tag);

			await ChangeStorage.SaveChangesAsync();

			await documentCache.OnAddTag(tag);

			PendingJobs.AddDocumentTokensChangedJob(document);

			return tag.ToMobileDTO();
		}

		public async Task Remove(Guid id, CancellationToken ct)
		{
			var tag = await TagStorage.Get(id);

			// The ?. operator keeps a missing tag from throwing here. A tag held by another
			// employee ends the call with no change and no error.
			if (tag?.HolderId != userService.User.RealEmployeeId)
			{
				return;
			}

			TagStorage.Delete(tag);

			await ChangeStorage.SaveChangesAsync();

			await documentCache.OnRemoveTag(tag);

			// Loads the document after the delete, using the DocumentId still held on the deleted
			// tag object.
			PendingJobs.AddDocumentTokensChangedJob(await documentService.Get(tag.DocumentId));
		}
	}
}
