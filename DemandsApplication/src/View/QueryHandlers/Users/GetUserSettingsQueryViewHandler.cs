/*
 * Returns the current user's settings as a view DTO, read from the cache under the main profile's
 * real employee.
 */
using Demands.Application.Requests;
using Demands.Application.View.DTO;
using Demands.Application.View.DTO.Queries.Users;
using Demands.Core.Model;
using Demands.Core.Model.Organization;
using Demands.Services;

namespace Demands.Application.View.QueryHandlers.Users
{
    public class GetUserSettingsQueryViewHandler : QueryHandler<GetUserSettingsQueryViewDTO>
    {
        private readonly IUserService _userService;

        private readonly UserSettingsCache _userSettingsCache;

        protected override object Execute(GetUserSettingsQueryViewDTO request)
        {
            Employee employee = _userService.User.AggregatedProfile.MainProfile.RealEmployee;
            var userSettings = _userSettingsCache.Get(employee);

            // With no cached settings, a new UserSettings bound to that employee is built and
            // returned. It is not put into the cache here, so each such call builds a fresh one.
            if (userSettings == null)
            {
                userSettings = new UserSettings();
                userSettings.Employee = employee;
            }

            return userSettings.ToViewDTO();
        }

        public GetUserSettingsQueryViewHandler(IUserService userService, UserSettingsCache userSettingsCache)
        {
            _userService = userService;
            _userSettingsCache = userSettingsCache;
        }
    }
}
