/*
 * Deactivates a procuration in which the current user's real employee is the proxy, stamping it
 * with the current system time. ExecuteAsync rejects the request when the procuration is not found
 * among that employee's ProxyProcurations, is already deactivated, or has expired. The checks are
 * the mirror image of the activate handler: there, a deactivation time is required. GetDraft
 * offers the command only for an active, unexpired procuration and does not check ownership.
 */
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Demands.Application.Requests;
using Demands.Application.View.DTO.Command;
using Demands.Common;
using Demands.Core.Model.Organization;
using Demands.Core.Model.Profiles;
using Demands.Services;
using Demands.Services.Exceptions;

namespace Demands.Application.View.CommandHandlers
{
    public class DeactivateProcurationCommandViewHandler : CommandHandler<DeactivateProcurationCommandViewDTO>
    {
        private readonly IProcurationService _procurationService;
        private readonly IUserService _userService;

        public override async Task<object> ExecuteAsync(DeactivateProcurationCommandViewDTO request, CancellationToken ct)
        {
            // SingleOrDefault gives null when no proxy procuration has the id, and it throws if
            // two share the id.
            var procuration = _userService.User.RealEmployee.ProxyProcurations
                .SingleOrDefault(x => x.Id == request.ProcurationId);

            if (procuration is null)
                throw new ValidationException();

            // A procuration that already has a deactivation time cannot be deactivated a second
            // time.
            if (procuration.DeactivationTime.HasValue)
                throw new ValidationException();

            if (procuration.IsExpired)
                throw new ValidationException();
            
            // The deactivation time is taken from SystemTime.Now at the moment of execution, not
            // from the request.
            await _procurationService.Deactivate(procuration, SystemTime.Now);

            return null;
        }

        /// <summary>
        /// Returns null, so the command is hidden, for procurations that are already deactivated or
        /// expired.
        /// </summary>
        public DeactivateProcurationCommandViewDTO GetDraft(Procuration procuration, Profile profile)
        {
            if (procuration.DeactivationTime.HasValue
                || procuration.IsExpired)
                return null;

            return new DeactivateProcurationCommandViewDTO
            {
                ProfileId = profile.Id,
                ProcurationId = procuration.Id
            };
        }

        public DeactivateProcurationCommandViewHandler(IProcurationService procurationService, IUserService userService)
        {
            _procurationService = procurationService;
            _userService = userService;
        }
    }
}
