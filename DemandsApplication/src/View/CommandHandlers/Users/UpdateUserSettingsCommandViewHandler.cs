/*
 * Saves the current user's general notification settings. It builds a UserSettings object from the
 * request, attaches the main profile's real employee, writes the object with UserSettingStorage
 * and puts the same object into UserSettingsCache.
 */
using System.Linq;
using Demands.Application.Requests;
using Demands.Application.View.DTO.Command.Users;
using Demands.Core.Data.API;
using Demands.Core.Model;
using Demands.Core.Model.DocumentTypes;
using Demands.Services;

namespace Demands.Application.View.CommandHandlers.Users;

public class UpdateUserSettingsCommandViewHandler : CommandHandler<UpdateUserSettingsCommandViewDTO>
{
	private readonly IUserService _userService;
	private readonly UserSettingsCache _userSettingsCache;

	protected override object Execute(UpdateUserSettingsCommandViewDTO request)
	{
		// The object is built only from the request fields. Each disabled document type becomes a
		// DocumentType that carries just its Id.
		var settings = new UserSettings
		{
			NotificationBehavior = request.NotificationBehavior,
			NotificationDisabledDocumentTypes = request.NotificationDisabledDocumentTypes.Select(x => new DocumentType { Id = x.Id }).ToList(),
			Employee = _userService.User.AggregatedProfile.MainProfile.RealEmployee
		};

		UserSettingStorage.CreateOrUpdate(settings);
		// The cache receives the same instance that was just stored, so later cache reads return
		// these values.
		_userSettingsCache.AddOrUpdate(settings);
		return null;
	}

	public UpdateUserSettingsCommandViewHandler(IUserService userService, UserSettingsCache userSettingsCache)
	{
		_userService = userService;
		_userSettingsCache = userSettingsCache;
	}
}
