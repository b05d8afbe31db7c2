/*
 * Answers a request for one procuration by returning its view together with prepared drafts of the
 * deactivate, activate and update-access commands. The profile is looked up among the current
 * user's aggregated profiles and the procuration among the real employee's proxy procurations.
 * Each command handler then builds its draft from that pair.
 */
using System.Linq;
using Demands.Application.View.CommandHandlers;
using Demands.Application.View.DTO;
using Demands.Application.View.DTO.Queries;
using Demands.Application.View.DTO.Settings;
using Demands.Application.Requests;
using Demands.Services;
using Demands.Services.Exceptions;

namespace Demands.Application.View.QueryHandlers;

/// <summary>
/// Обработчик запроса "Получить доверенность"
/// </summary>
public class GetProcurationQueryViewHandler : QueryHandler<GetProcurationQueryViewDTO>
{
    private readonly ActivateProcurationCommandViewHandler _activateProcurationHandler;
    private readonly DeactivateProcurationCommandViewHandler _deactivateProcurationHandler;
    private readonly UpdateAccessProcurationCommandViewHandler _updateAccessProcurationHandler;
    private readonly IUserService _userService;

    protected override object Execute(GetProcurationQueryViewDTO request)
    {
        // SingleOrDefault returns null when no profile has this id and throws if several do; a
        // missing profile is reported as a ValidationException.
        var profile = _userService.User.AggregatedProfile.Profiles.SingleOrDefault(x => x.Id == request.ProfileId);
        if (profile == null)
        {
            throw new ValidationException();
        }

        // The procuration is searched in the real employee's list, not in the chosen profile, so
        // it is found regardless of which of the user's profiles was selected.
        var procuration =
            _userService.User.RealEmployee.ProxyProcurations.SingleOrDefault(x => x.Id == request.ProcurationId);
        if (procuration == null)
        {
            throw new ValidationException();
        }

        return new ProcurationDetailsViewDTO
        {
            Procuration = procuration.ToViewDTO(),
            DeactivateCommand = _deactivateProcurationHandler.GetDraft(procuration, profile),
            ActivateCommand = _activateProcurationHandler.GetDraft(procuration, profile),
            UpdateAccessCommand = _updateAccessProcurationHandler.GetDraft(procuration, profile)
        };
    }

    /// <summary>
    /// The revoke parameter is stored as the deactivate handler and the unrevoke parameter as the
    /// activate handler.
    /// </summary>
    public GetProcurationQueryViewHandler(IUserService userService,
        DeactivateProcurationCommandViewHandler revokeProcurationHandler,
        ActivateProcurationCommandViewHandler unrevokeProcurationHandler,
        UpdateAccessProcurationCommandViewHandler updateAccessProcurationHandler)
    {
        _userService = userService;
        _deactivateProcurationHandler = revokeProcurationHandler;
        _activateProcurationHandler = unrevokeProcurationHandler;
        _updateAccessProcurationHandler = updateAccessProcurationHandler;
    }
}
