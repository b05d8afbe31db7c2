/*
 * Marks all unread profile history entries of the current user as read. It then passes the same
 * ids, together with the employee, to the counter update service. GetDraft carries only the
 * profile id.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Demands.Application.Requests;
using Demands.Application.View.DTO.Command.Users;
using Demands.Core.Data.API;
using Demands.Services;
using Demands.Services.Public;

namespace Demands.Application.View.CommandHandlers.Users
{
	public class MarkProfileHistoryAsReadCommandViewHandler : CommandHandler<MarkProfileHistoryAsReadCommandViewDTO>
	{
		private readonly ICounterUpdateService _counterUpdateService;
		private readonly IUserService _userService;

		public override async Task<object> ExecuteAsync(MarkProfileHistoryAsReadCommandViewDTO request, CancellationToken ct)
		{
			// Entries are looked up by the real employee's id, not by the profile given in the
			// request.
			var userId = _userService.User.RealEmployeeId;

			// The ids are fetched once, and that exact set is both marked as read and reported, so
			// the storage and the counter service see the same items.
			var markedAsRead = await ProfileHistoryStorage.GetUnreadIds(userId);
			ProfileHistoryStorage.MarkAsRead(markedAsRead);
			_counterUpdateService.OnReadProfileHistoryItems(_userService.User.RealEmployee, markedAsRead);

			return null;
		}

		public MarkProfileHistoryAsReadCommandViewDTO GetDraft(Guid profileId)
		{
			return new MarkProfileHistoryAsReadCommandViewDTO { ProfileId = profileId };
		}

		public MarkProfileHistoryAsReadCommandViewHandler(ICounterUpdateService counterUpdateService, IUserService userService)
		{
			_counterUpdateService = counterUpdateService;
			_userService = userService;
		}
	}
}
