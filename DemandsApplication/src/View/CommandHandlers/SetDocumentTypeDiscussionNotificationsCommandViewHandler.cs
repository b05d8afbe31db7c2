/*
 * Sets or clears the acting employee's discussion notification behavior for every document of one
 * type. The settings live in a per-employee UserSettings object taken from UserSettingsCache.
 * ExecuteAsync finds or adds the entry for the document type, writes the behavior, stores the
 * object with UserSettingStorage, saves through ChangeStorage and puts the object back into the
 * cache. GetDraft reads the same cache to prefill the form for a document's type.
 */
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Demands.Application.Requests;
using Demands.Application.View.DTO;
using Demands.Application.View.DTO.Command;
using Demands.Core;
using Demands.Core.Data.API;
using Demands.Core.Data.DTO.Changes;
using Demands.Core.Model;
using Demands.Core.Model.DocumentTypes;
using Demands.Core.Model.Documents;
using Demands.Core.Model.Organization;
using Demands.Core.Model.Profiles;
using Demands.Services;

namespace Demands.Application.View.CommandHandlers
{
	public class SetDocumentTypeDiscussionNotificationsCommandViewHandler : CommandHandler<SetDocumentTypeDiscussionNotificationsCommandViewDTO>
	{
		private readonly UserSettingsCache _cache;
		private readonly IUserService _userService;

		public override async Task<object> ExecuteAsync(SetDocumentTypeDiscussionNotificationsCommandViewDTO request, CancellationToken ct)
		{
			// The profile is selected first so that Profile.RealEmployee on the next line refers
			// to the profile named in the request.
			_userService.User.SetOperationProfile(request.ProfileId);
			var settings = GetOrCreateSettings(_userService.User.Profile.RealEmployee);
			var typeSettings = GetOrAddTypeSettings(settings, request.DocumentTypeId);
			// A missing behavior or a missing value yields null, which clears the choice for this
			// type.
			typeSettings.DiscussionNotificationBehavior = request.NotificationBehavior?.Value?.ToEnum<DiscussionNotificationBehavior>();

			UserSettingStorage.CreateOrUpdate(settings);
			await ChangeStorage.SaveChanges(SaveIsolationLevel.ReadCommitted);
			// The cache is updated only after SaveChanges returns. For settings that were just
			// created, this is the first time the cache holds them.
			_cache.AddOrUpdate(settings);

			return null;
		}

		private UserSettings GetOrCreateSettings(Employee employee)
		{
			var settings = _cache.Get(employee);
			// When the cache has nothing for the employee, a new settings object is made here. It
			// reaches the cache only at the end of ExecuteAsync.
			settings ??= new UserSettings { Employee = employee };
			return settings;
		}

		private DocumentTypeUserSettings GetOrAddTypeSettings(UserSettings settings, Guid documentTypeId)
		{
			// At most one entry is kept per document type. An existing entry is reused, and a new
			// one is appended only when none matches.
			var typeSettings = settings.DocumentTypeSettings.FirstOrDefault(x => x.DocumentTypeId == documentTypeId);
			if (typeSettings == null)
			{
				typeSettings = new DocumentTypeUserSettings { DocumentTypeId = documentTypeId };
				settings.DocumentTypeSettings.Add(typeSettings);
			}

			return typeSettings;
		}

		public SetDocumentTypeDiscussionNotificationsCommandViewDTO GetDraft(Document document, Profile profile)
		{
			// Each null-conditional step turns a missing cache entry, a missing list or a missing
			// type entry into null. That gives a draft with no behavior selected.
			var settings = _cache.Get(profile.RealEmployee)?.DocumentTypeSettings?.FirstOrDefault(x => x.DocumentTypeId == document.Type.Id);

			return new SetDocumentTypeDiscussionNotificationsCommandViewDTO
			{
				ProfileId = profile.Id,
				DocumentTypeId = document.Type.Id,
				NotificationBehavior = settings?.DiscussionNotificationBehavior == null ? null : EnumValueViewDTO.Get(settings?.DiscussionNotificationBehavior.Value),
				AllNotificationBehaviors = EnumValueViewDTO.GetAll<DiscussionNotificationBehavior>()
			};
		}

		public SetDocumentTypeDiscussionNotificationsCommandViewHandler(UserSettingsCache cache, IUserService userService)
		{
			_cache = cache;
			_userService = userService;
		}
	}
}
