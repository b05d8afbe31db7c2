/*
 * Deletes one discussion message on behalf of one of the current user's profiles and returns the
 * deleted message as a view DTO. ExecuteAsync finds the profile among the user's aggregated
 * profiles, loads the message, checks it, then deletes it. GetDraft applies the same check to
 * decide whether to offer the command at all, and carries the message and profile ids that
 * ExecuteAsync later receives.
 */
using Demands.Application.Requests;
using Demands.Application.View.DTO;
using Demands.Application.View.DTO.Command.Discussion;
using Demands.Application.View.DTO.Discussion;
using Demands.Core.Model.Discussion;
using Demands.Core.Model.Profiles;
using Demands.Services;
using Demands.Services.Exceptions;
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace Demands.Application.View.CommandHandlers.Discussion
{
    public class DeleteDiscussionMessageCommandViewHandler : CommandHandler<DeleteDiscussionMessageCommandViewDTO>
    {
        private readonly DiscussionService _discussionService;
        private readonly IUserService _userService;

        public DeleteDiscussionMessageCommandViewHandler(DiscussionService discussionService, IUserService userService)
        {
            _discussionService = discussionService;
            _userService = userService;
        }

        public override async Task<object?> ExecuteAsync(DeleteDiscussionMessageCommandViewDTO request, CancellationToken ct)
        {
            // SingleOrDefault yields null when the request's profile id is not one of the current
            // user's profiles, and throws if more than one profile matches.
            Profile? profile = _userService.User.AggregatedProfile.Profiles.SingleOrDefault(x => x.Id == request.ProfileId);
            var message = await _discussionService.Get(request.MessageId);
            // The check runs before Delete, so a message that is already deleted or was sent by
            // another employee is rejected with ValidationException and nothing changes.
            if (!CanExecute(message, profile))
                throw new ValidationException();
            
            await _discussionService.Delete(message);
            // The DTO is built from the same message instance that was passed to Delete.
            DiscussionMessageViewDTO dto = message.ToViewDTO();
            return dto;
        }

        public DeleteDiscussionMessageCommandViewDTO? GetDraft(DiscussionMessage message, Profile profile)
        {
            // Null means no delete command is offered for this message and profile.
            if (!CanExecute(message, profile))
                return null;

            return new DeleteDiscussionMessageCommandViewDTO
            {
                MessageId = message.Id,
                ProfileId = profile.Id
            };
        }

        /// <summary>
        /// A message can be deleted only while DeleteTime is unset and its sender profile's
        /// RealEmployee compares equal to the given profile's. Any profile of that employee
        /// qualifies, not only the exact sending profile.
        /// </summary>
        private static bool CanExecute(DiscussionMessage message, Profile? profile)
        {
            if (message.DeleteTime != null)
                return false;

            return message.SenderProfile.RealEmployee == profile.RealEmployee;
        }
    }
}
