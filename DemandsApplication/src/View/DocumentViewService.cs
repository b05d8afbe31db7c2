/*
 * Serves document screens for the current user. It resolves the operation profile for a document,
 * builds a blank for creating a document of a given type and maps a document number to its id. It
 * also marks a document's history as read when the document is opened and builds a query draft for
 * an existing document. User, DocumentStorage and ProfileHistoryStorage come from BaseService.
 * Blank and GetQueryBlank set the user's operation profile before any draft is built, and
 * DocumentRequestViewService produces the drafts.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using AutoMapper;
using Profile = Demands.Core.Model.Profiles.Profile;
using Demands.Application.View.DTO;
using Demands.Application.View.DTO.Command.Documents;
using Demands.Application.View.DTO.DocumentDetails;
using Demands.Application.View.DTO.User;
using Demands.Common;
using Demands.Core.Data.API;
using Demands.Core.Model;
using Demands.Core.Model.Commands;
using Demands.Core.Model.DocumentTypes;
using Demands.Core.Model.Documents;
using Demands.Core.Model.Profiles;
using Demands.Services;
using Demands.Services.Exceptions;
using Demands.Services.Extensions;
using Demands.Services.Public;
using Demands.Services.Search;
using Demands.Services.Types;
using Demands.Application.Public.View;

namespace Demands.Application.View
{
	/// <summary> Сервис инициализации и задачи документа </summary>
	public class DocumentViewService : BaseService, Demands.Application.Public.View.IDocumentViewService
	{
		private IDocumentService _documentService;

		private IDocumentTypeProvider _documentTypeProvider;

		private Demands.Services.Public.ICounterUpdateService _counterUpdateService;

		private DocumentRequestViewService _documentRequestViewService;

		private IExternalNotificationServiceProvider _notificationServiceProvider;

		/// <summary> конструктор </summary>
		public DocumentViewService(
			IDocumentService documentApi, 
			IDocumentTypeProvider documentTypeProvider, 
			Demands.Services.Public.ICounterUpdateService counterUpdateService,
			DocumentRequestViewService documentRequestViewService,
			IExternalNotificationServiceProvider notificationServiceProvider)
		{
			_documentService = documentApi;
			_documentTypeProvider = documentTypeProvider;
			_counterUpdateService = counterUpdateService;
			_documentRequestViewService = documentRequestViewService;
			_notificationServiceProvider = notificationServiceProvider;
		}

		/// <summary> Получение доступных для документа операций для пользователя </summary>
		public async Task<ProfileViewDTO> GetOperationProfile(Guid documentId)
		{
			var document = await DocumentStorage.Get(documentId);

			// Resolves which of the user's aggregated profiles gives access to this document; that
			// profile is the one returned.
			var profile = document.GetProfileAndEnsureAccess(User.AggregatedProfile);

			return profile.ToProfileViewDTO();
		}

		/// <summary> Чистовик документа </summary>
		public async Task<EditDocumentCommandViewDTO> Blank(Guid profileId, Guid documentTypeId)
		{
			// SingleOrDefault throws if the aggregated profile holds two profiles with this id; if
			// none is found, a ForbiddenException follows.
			Profile profile = User.AggregatedProfile.Profiles.SingleOrDefault(p => p.Id == profileId);
			if (profile == null)
			{
				throw new ForbiddenException($"При создании бланка не найден профиль с id: {profileId}");
			}

			// Runs before the type checks and draft creation below, which read User.Profile.
			User.SetOperationProfile(profile);

			DocumentType type = _documentTypeProvider.GetType(documentTypeId);
			// An unknown type id resolves to a type whose model is UnknownDocument rather than to
			// null, hence this check.
			if (type.ModelType == typeof(UnknownDocument))
			{
				throw new NotFoundException("Тип документа не найден");
			}

			if (!type.CanCreateDocument(User.Profile))
			{
				throw new ForbiddenException("Нет доступа");
			}

			Document draft = type.SafeCreateDraft(User.Profile);

			var result = await _documentRequestViewService.GetBlankAsync(draft);

			return result;
		}

		/// <summary> Получает id документа по номеру </summary>
		public async Task<Guid> GetDocumentId(string number)
		{
			// Null, empty or whitespace input throws the same KeyNotFoundException as a number
			// with no document.
			if (number.IsNullOrWhiteSpace())
			{
				throw new KeyNotFoundException();
			}

			// Surrounding spaces are dropped, so " A-17 " is looked up as "A-17".
			var docId = await DocumentStorage.GetIdByNumber(number.Trim());

			if (docId == null)
			{
				throw new KeyNotFoundException();
			}

			return docId.Value;
		}

		/// <inheritdoc/>
		public async Task OnGet(Guid id)
		{
			// Unread history is taken for the real employee. The same id list is then marked read
			// and reported to the counter service.
			var profileHistoryIds = await ProfileHistoryStorage.GetUnreadIdsByDocument(User.RealEmployeeId, id);
			ProfileHistoryStorage.MarkAsRead(profileHistoryIds);
			_counterUpdateService.OnReadProfileHistoryItems(User.RealEmployee, profileHistoryIds);

			// Each external notification service is asked to close its notifications for this
			// document for the real employee.
			_notificationServiceProvider.GetAll()
				.Select(x => x.CloseByDocumentAsync(User.RealEmployee, id))
				.WhenAll();
		}

		/// <summary> Запрос, методом бланк </summary>
		[Obsolete]
		public async Task<TQuery> GetQueryBlank<TQuery>(Guid documentId) where TQuery:class
		{
			var document = await _documentService.Get(documentId);

			// A deleted document is reported as not found, just like a missing one.
			if (document == null || document.State == DocumentState.Deleted)
			{
				throw new DocumentNotFoundException();
			}

			var profile = document.GetProfileAndEnsureAccess(User.AggregatedProfile);
			User.SetOperationProfile(profile);
			
			var queries = _documentRequestViewService.GetQueryDrafts(document);

			// Returns the first draft of type TQuery, or null when none of the drafts has that
			// type.
			var query = queries.OfType<TQuery>().FirstOrDefault();

			return query;
		}
	}
}
