/*
 * Provides ready-made ways to get an appointment's post name. Each method builds a
 * PostNameFormatterSettings preset and passes it, with the appointment and the service's logger,
 * to the shared rule chain through FormatRequired. The OrNull variants return null for a null
 * appointment without calling the chain. The other methods pass the appointment on as it is, and
 * GetPostName uses the caller's own settings unchanged.
 */
using Demands.Core;
using Demands.Core.Model.Organization;
using Microsoft.Extensions.Logging;
using Solo.Toolbox.Chains;

namespace Demands.Services.PostNames;

/// <summary>
/// Сервис названий должностей.
/// </summary>
public class PostNameService : IPostNameService
{
    private IChainRunner<IPostNameFormatRule> _runner;
    private ILogger<PostNameService> _log;

    public PostNameService(IChainRunner<IPostNameFormatRule> runner, ILogger<PostNameService> logger)
    {
        _runner = runner;
        _log = logger;
    }

    /// <summary>
    /// When no case is given, GetValueOrDefault yields default(DeclensionCase), the enum's zero
    /// value, and the org unit is rendered by number.
    /// </summary>
    public string GetPostNameWithOrgUnitNumber(Appointment self,
        DeclensionCase? declensionCase = default)
    {
        return _runner.FormatRequired(self, new PostNameFormatterSettings
        {
            IsFullPostName = true,
            DeclensionCase = declensionCase.GetValueOrDefault(),
            OrgUnitNameFormat = OrgUnitNameFormat.Number,
        }, _log);
    }

    /// <summary>
    /// With addOrganization left false, HasOrganization is false. Every setting not named here
    /// keeps its default.
    /// </summary>
    public string GetFullPostNameWithOrganization(Appointment self, bool addOrganization = false)
    {
        return _runner.FormatRequired(self, new PostNameFormatterSettings
        {
            IsFullPostName = true,
            HasOrganization = addOrganization,
        }, _log);
    }

    /// <summary>
    /// Short form (IsFullPostName false) that always includes the organization.
    /// </summary>
    public string GetPostNameWithOrganization(Appointment self)
    {
        return _runner.FormatRequired(self, new PostNameFormatterSettings
        {
            IsFullPostName = false,
            HasOrganization = true,
        }, _log);
    }

    public string GetFullPostNameInDeclension(Appointment self, DeclensionCase? declensionCase = default)
    {
        return _runner.FormatRequired(self, new PostNameFormatterSettings
        {
            IsFullPostName = true,
            DeclensionCase = declensionCase.GetValueOrDefault(),
        }, _log);
    }

    /// <summary>
    /// Returns null for a null appointment instead of letting FormatRequired build a context from
    /// it.
    /// </summary>
    public string GetFullPostNameInDeclensionOrNull(Appointment self, DeclensionCase? declensionCase = default)
    {
        return self != null ? GetFullPostNameInDeclension(self, declensionCase) : null;
    }

    public string GetFullPostNameWithOrganizationOrNull(Appointment self, bool addOrganization = false)
    {
        return self != null ? GetFullPostNameWithOrganization(self, addOrganization) : null;
    }

    public string GetPostName(Appointment appointment, PostNameFormatterSettings settings)
    {
        return _runner.FormatRequired(appointment, settings, _log);
    }
}
