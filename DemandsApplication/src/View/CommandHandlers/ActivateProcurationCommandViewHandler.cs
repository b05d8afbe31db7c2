/*
 * Activates a procuration in which the current user's real employee is the proxy. ExecuteAsync
 * looks the procuration up among that employee's ProxyProcurations and rejects the request if it
 * is not found, is not currently deactivated, or has expired. It then hands the procuration to the
 * procuration service and returns null. GetDraft offers the command under the same two state
 * conditions, but does not check ownership.
 */
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Demands.Application.Requests;
using Demands.Application.View.DTO.Command;
using Demands.Core.Model.Organization;
using Demands.Core.Model.Profiles;
using Demands.Services;
using Demands.Services.Exceptions;

namespace Demands.Application.View.CommandHandlers
{
    public class ActivateProcurationCommandViewHandler : CommandHandler<ActivateProcurationCommandViewDTO>
    {
        private readonly IProcurationService _procurationService;
        private readonly IUserService _userService;

        public override async Task<object> ExecuteAsync(ActivateProcurationCommandViewDTO request, CancellationToken ct)
        {
            // SingleOrDefault gives null when no proxy procuration has the id, which the next
            // check turns into a ValidationException. It throws if two procurations share the id.
            var procuration = _userService.User.RealEmployee.ProxyProcurations
                .SingleOrDefault(x => x.Id == request.ProcurationId);

            if (procuration is null)
                throw new ValidationException();

            // Only a procuration that has a deactivation time can be activated again.
            if (!procuration.DeactivationTime.HasValue)
                throw new ValidationException();

            if (procuration.IsExpired)
                throw new ValidationException();

            await _procurationService.Activate(procuration);

            return null;
        }

        /// <summary>
        /// Returns null, meaning the command is not offered, when the procuration is already active
        /// or has expired. This mirrors the state checks in ExecuteAsync.
        /// </summary>
        public ActivateProcurationCommandViewDTO GetDraft(Procuration procuration, Profile profile)
        {
            if (!procuration.DeactivationTime.HasValue
                || procuration.IsExpired)
                return null;

            return new ActivateProcurationCommandViewDTO
            {
                ProfileId = profile.Id,
                ProcurationId = procuration.Id
            };
        }

        public ActivateProcurationCommandViewHandler(IProcurationService procurationService, IUserService userService)
        {
            _procurationService = procurationService;
            _userService = userService;
        }
    }
}
