/*
 * Sets or clears the acting employee's discussion notification behavior for one document.
 * ExecuteAsync loads the document details, switches to the requested profile and checks its
 * access. It then takes the employee's existing settings from the details or makes new ones,
 * writes the parsed behavior, saves through ChangeStorage and finally notifies the document cache.
 * GetDraft builds the form for a profile, prefilled with its saved choice and listing every enum
 * value.
 */
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Demands.Application.Requests;
using Demands.Application.View.DTO;
using Demands.Application.View.DTO.Command;
using Demands.Core.Data.API;
using Demands.Core.Data.DTO.Changes;
using Demands.Core.Data.Extensions;
using Demands.Core.Model;
using Demands.Core.Model.DocumentTypes;
using Demands.Core.Model.Organization;
using Demands.Core.Model.Profiles;
using Demands.Services;
using Demands.Services.Extensions;

namespace Demands.Application.View.CommandHandlers
{
	public class SetDocumentDiscussionNotificationsCommandHandler : CommandHandler<SetDocumentDiscussionNotificationsCommandViewDTO>
	{
		private readonly IUserService _userService;
		private readonly IDocumentService _documentApi;
		private readonly DocumentCache _documentCache;

		public override async Task<object> ExecuteAsync(SetDocumentDiscussionNotificationsCommandViewDTO request, CancellationToken ct)
		{
			var details = await _documentApi.GetDetails(request.DocumentId);
			// The operation profile must be set before EnsureAccess and before User.Employee is
			// read below, because both use the profile picked by the request.
			_userService.User.SetOperationProfile(request.ProfileId);
			_userService.User.Profile.EnsureAccess(details.Document);

			var settings = GetOrCreate(details, _userService.User.Employee);
			settings.DocumentId = request.DocumentId;
			// A null behavior stores null and so clears the setting. Otherwise the value is parsed
			// by enum name, and Enum.Parse throws for a name the enum does not define.
			settings.DiscussionNotificationBehavior = request.NotificationBehavior == null ? (DiscussionNotificationBehavior?)null : Enum.Parse<DiscussionNotificationBehavior>(request.NotificationBehavior.Value);
			ChangeStorage.Update(settings.ToDataDTO());
			await ChangeStorage.SaveChanges(SaveIsolationLevel.ReadCommitted);

			// This runs only after SaveChanges returns. If saving throws, the document cache is
			// never told about the change.
			await _documentCache.OnSetNotificationSettings(settings);

			return null;
		}

		private DocumentNotificationSettings GetOrCreate(DocumentDetails details, Employee employee)
		{
			var settings = details.NotificationSettings.FirstOrDefault(x => x.Employee.Id == employee.Id);
			// A newly made object has no document yet; ExecuteAsync sets DocumentId right after
			// this returns.
			settings ??= new DocumentNotificationSettings { Employee = employee };
			return settings;
		}

		public SetDocumentDiscussionNotificationsCommandViewDTO GetDraft(DocumentDetails details, Profile profile)
		{
			// When the real employee has no settings on this document, the draft carries a null
			// behavior, so no option is preselected.
			var settings = details.NotificationSettings.FirstOrDefault(x => x.Employee.Id == profile.RealEmployee.Id);
			return new SetDocumentDiscussionNotificationsCommandViewDTO
			{
				ProfileId = profile.Id,
				DocumentId = details.Document.Id,
				NotificationBehavior = settings?.DiscussionNotificationBehavior == null ? null : EnumValueViewDTO.Get(settings?.DiscussionNotificationBehavior.Value),
				AllNotificationBehaviors = EnumValueViewDTO.GetAll<DiscussionNotificationBehavior>()
			};
		}

		public SetDocumentDiscussionNotificationsCommandHandler(IUserService userService, IDocumentService documentApi, DocumentCache documentCache)
		{
			_userService = userService;
			_documentApi = documentApi;
			_documentCache = documentCache;
		}
	}
}
