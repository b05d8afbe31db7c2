/*
 * Builds the data for the settings window. It picks a profile from the current user's aggregated
 * profiles by the id in the request. It then asks each injected command and query view handler
 * only for its drafts for that profile, and puts one draft per slot into a SettingsViewDTO; no
 * command is run here. The user service supplies both the profile list and the main profile. The
 * org group service decides, through membership in the facsimile collectors group, which of two
 * facsimile queries is filled and which is left null.
 */
using System;
using System.Linq;
using Demands.Application.View.CommandHandlers;
using Demands.Application.View.CommandHandlers.Assistants;
using Demands.Application.View.CommandHandlers.Facsimiles;
using Demands.Application.View.CommandHandlers.Roles;
using Demands.Application.View.CommandHandlers.Substitutions;
using Demands.Application.View.CommandHandlers.Users;
using Demands.Application.View.DTO;
using Demands.Application.View.DTO.Queries;
using Demands.Application.View.DTO.Queries.Assistants;
using Demands.Application.View.DTO.Queries.DocumentTypeConfigurations;
using Demands.Application.View.DTO.Queries.Facsimiles;
using Demands.Application.View.DTO.Queries.Registries;
using Demands.Application.View.DTO.Queries.Roles;
using Demands.Application.View.DTO.Queries.Substitutions;
using Demands.Application.View.DTO.Queries.Users;
using Demands.Application.View.DTO.Settings;
using Demands.Application.View.QueryHandlers.Assistants;
using Demands.Application.View.QueryHandlers.DocumentTypeConfigurations;
using Demands.Application.View.QueryHandlers.Facsimiles;
using Demands.Application.View.QueryHandlers.Registries;
using Demands.Application.View.QueryHandlers.Roles;
using Demands.Application.View.QueryHandlers.Substitutions;
using Demands.Application.View.QueryHandlers.Users;
using Demands.Application.Requests;
using Demands.Core.Model.Organization.OrgGroups;
using Demands.Core.Model.WellKnown;
using Demands.Services;

namespace Demands.Application.View.QueryHandlers;

/// <summary>
/// Обработчик запроса для получения данных для окна с настройками
/// </summary>
public sealed class GetSettingsQueryViewHandler : QueryHandler<GetSettingsQueryViewDTO>
{
    /// <summary>
    /// Read three times per request: the current user's aggregated profile gives the profile list
    /// searched in Execute and the main profile whose employee is checked in IsFacsimileCollector.
    /// </summary>
    private readonly IUserService _userService;
    /// <summary>
    /// Used only by IsFacsimileCollector, first to load the well-known group by id and then to load
    /// that group's composition.
    /// </summary>
    private readonly IOrgGroupService _orgGroupService;

    /// <summary>
    /// Each handler field from here on is read exactly once per Execute call, through
    /// GetDrafts(profile), and fills the SettingsViewDTO slot of the matching name.
    /// </summary>
    private readonly SearchProcurationsQueryViewHandler _searchProcurationsHandler;
    private readonly RegisterProcurationCommandViewHandler _registerProcurationHandler;
    private readonly SearchDigitalSignaturesQueryViewHandler _searchDigitalSignaturesHandler;
    private readonly SearchSubstitutionsQueryViewHandler _searchSubstitutionsHandler;
    private readonly CreateSubstitutionsCommandViewHandler _createSubstitutionsHandler;
    /// <summary>
    /// Despite the number registries wording in its name, this field fills the
    /// SearchRegistriesQuery slot.
    /// </summary>
    private readonly SearchRegistriesQueryViewHandler _searchNumberRegistriesQueryViewHandler;
    private readonly UpdateUserSettingsCommandViewHandler _updateUserSettingsCommandViewHandler;
    /// <summary>
    /// Holds a GetUserSettingsQueryViewHandler and fills the GetSettingsQuery slot; it is a
    /// separate handler from the class it is injected into.
    /// </summary>
    private readonly GetUserSettingsQueryViewHandler _getSettingsQueryViewHandler;
    private readonly GetOrgUnitRolesQueryViewHandler _getOrgUnitRolesQueryViewHandler;
    /// <summary>
    /// Paired with the roles query above: the query draft and the update command draft for org unit
    /// roles are filled from the same profile.
    /// </summary>
    private readonly UpdateOrgUnitRolesCommandViewHandler _updateOrgUnitRolesCommandViewHandler;
    private readonly GetAssistantsQueryViewHandler _getAssistantsQueryViewHandler;
    /// <summary>
    /// Create and remove assistant handlers are queried side by side with the assistants query, so
    /// all three drafts are built for the same profile.
    /// </summary>
    private readonly CreateAssistantCommandViewHandler _createAssistantCommandViewHandler;
    private readonly RemoveAssistantCommandViewHandler _removeAssistantCommandViewHandler;
    /// <summary>
    /// The save facsimile draft is filled for every user, whatever the collector check decides for
    /// the two facsimile queries below.
    /// </summary>
    private readonly SaveFacsimileCommandViewHandler _saveFacsimileCommandViewHandler;
    /// <summary>
    /// Queried only when the user is not a facsimile collector; otherwise the GetFacsimileQuery
    /// slot stays null and this handler is not called.
    /// </summary>
    private readonly GetFacsimileQueryViewHandler _getFacsimileQueryViewHandler;
    /// <summary>
    /// The counterpart of the field above: queried only for facsimile collectors, so per request
    /// exactly one of the two facsimile handlers is asked for drafts.
    /// </summary>
    private readonly GetEmployeesFacsimileQueryViewHandler _getEmployeesFacsimileQueryViewHandler;
    private readonly SearchDocumentTypeQueryViewHandler _searchDocumentTypeQueryViewHandler;
    /// <summary>
    /// Its type name ends in QueryHandler rather than QueryViewHandler, yet Execute uses it the
    /// same way, through GetDrafts(profile).
    /// </summary>
    private readonly GetDocumentTypeConfigurationQueryHandler _getDocumentTypeConfigurationQueryHandler;

    /// <summary>
    /// Only stores the dependencies and checks none of them, so a null argument surfaces only
    /// later, when Execute or IsFacsimileCollector first uses that field.
    /// </summary>
    public GetSettingsQueryViewHandler(IUserService userService,
        IOrgGroupService orgGroupService,
        SearchProcurationsQueryViewHandler searchProcurationsHandler,
        RegisterProcurationCommandViewHandler registerProcurationHandler,
        SearchDigitalSignaturesQueryViewHandler searchDigitalSignaturesHandler,
        SearchSubstitutionsQueryViewHandler searchSubstitutionsHandler,
        CreateSubstitutionsCommandViewHandler createSubstitutionsHandler,
        SearchRegistriesQueryViewHandler searchNumberRegistriesQueryViewHandler,
        UpdateUserSettingsCommandViewHandler updateUserSettingsCommandViewHandler,
        GetUserSettingsQueryViewHandler getSettingsQueryViewHandler,
        GetOrgUnitRolesQueryViewHandler getOrgUnitRolesQueryViewHandler,
        UpdateOrgUnitRolesCommandViewHandler updateOrgUnitRolesCommandViewHandler,
        GetAssistantsQueryViewHandler getAssistantsQueryViewHandler,
        CreateAssistantCommandViewHandler createAssistantCommandViewHandler,
        RemoveAssistantCommandViewHandler removeAssistantCommandViewHandler,
        SaveFacsimileCommandViewHandler saveFacsimileCommandViewHandler,
        GetFacsimileQueryViewHandler getFacsimileQueryViewHandler,
        GetEmployeesFacsimileQueryViewHandler getEmployeesFacsimileQueryViewHandler,
        SearchDocumentTypeQueryViewHandler searchDocumentTypeQueryViewHandler,
        GetDocumentTypeConfigurationQueryHandler getDocumentTypeConfigurationQueryHandler)
    {
        // Both services are also read by the private collector check, not only by Execute.
        _userService = userService;
        _orgGroupService = orgGroupService;
        // The handler assignments follow the parameter order, one field per parameter, with no
        // handler shared between two slots.
        _searchProcurationsHandler = searchProcurationsHandler;
        _registerProcurationHandler = registerProcurationHandler;
        _searchDigitalSignaturesHandler = searchDigitalSignaturesHandler;
        _searchSubstitutionsHandler = searchSubstitutionsHandler;
        _createSubstitutionsHandler = createSubstitutionsHandler;
        _searchNumberRegistriesQueryViewHandler = searchNumberRegistriesQueryViewHandler;
        _updateUserSettingsCommandViewHandler = updateUserSettingsCommandViewHandler;
        _getSettingsQueryViewHandler = getSettingsQueryViewHandler;
        _getOrgUnitRolesQueryViewHandler = getOrgUnitRolesQueryViewHandler;
        _updateOrgUnitRolesCommandViewHandler = updateOrgUnitRolesCommandViewHandler;
        _getAssistantsQueryViewHandler = getAssistantsQueryViewHandler;
        _createAssistantCommandViewHandler = createAssistantCommandViewHandler;
        _removeAssistantCommandViewHandler = removeAssistantCommandViewHandler;
        // The three facsimile handlers are stored unconditionally; which of the two facsimile
        // query handlers runs is decided per request, not at construction.
        _saveFacsimileCommandViewHandler = saveFacsimileCommandViewHandler;
        _getFacsimileQueryViewHandler = getFacsimileQueryViewHandler;
        _getEmployeesFacsimileQueryViewHandler = getEmployeesFacsimileQueryViewHandler;
        _searchDocumentTypeQueryViewHandler = searchDocumentTypeQueryViewHandler;
        // With this last assignment the object is complete, and nothing in the class changes any
        // field afterwards.
        _getDocumentTypeConfigurationQueryHandler = getDocumentTypeConfigurationQueryHandler;
    }

    /// <summary>
    /// Builds the settings window model as a set of command and query drafts, each taken from its
    /// own handler for the chosen profile.
    /// </summary>
    protected override object Execute(GetSettingsQueryViewDTO request)
    {
        // Unlike the procuration query, an unknown profile id is not rejected here; profile is
        // then null and is passed to every GetDrafts call as is.
        var profile = _userService.User.AggregatedProfile.Profiles.SingleOrDefault(x => x.Id == request.ProfileId);
        // Computed once because it decides between two mutually exclusive facsimile queries below.
        bool isFacsimileCollector = IsFacsimileCollector();
        // Each entry uses SingleWhenOnly on the drafts returned by its handler, so a handler
        // offering several drafts cannot fill one slot with an arbitrary pick.
        return new SettingsViewDTO
        {
            SearchProcurationsQuery = _searchProcurationsHandler.GetDrafts(profile).SingleWhenOnly(),
            RegisterProcurationCommand = _registerProcurationHandler.GetDrafts(profile).SingleWhenOnly(),
            SearchDigitalSignaturesQuery = _searchDigitalSignaturesHandler.GetDrafts(profile).SingleWhenOnly(),
            SearchSubstitutionsQuery = _searchSubstitutionsHandler.GetDrafts(profile).SingleWhenOnly(),
            CreateSubstitutionsCommand = _createSubstitutionsHandler.GetDrafts(profile).SingleWhenOnly(),
            SearchRegistriesQuery = _searchNumberRegistriesQueryViewHandler.GetDrafts(profile).SingleWhenOnly(),
            GetSettingsQuery = _getSettingsQueryViewHandler.GetDrafts(profile).SingleWhenOnly(),
            UpdateUserSettingsCommand = _updateUserSettingsCommandViewHandler.GetDrafts(profile).SingleWhenOnly(),
            GetOrgUnitRolesQuery = _getOrgUnitRolesQueryViewHandler.GetDrafts(profile).SingleWhenOnly(),
            GetAssistantsQuery = _getAssistantsQueryViewHandler.GetDrafts(profile).SingleWhenOnly(),
            UpdateOrgUnitRolesCommand = _updateOrgUnitRolesCommandViewHandler.GetDrafts(profile).SingleWhenOnly(),
            CreateAssistantCommand = _createAssistantCommandViewHandler.GetDrafts(profile).SingleWhenOnly(),
            RemoveAssistantCommand = _removeAssistantCommandViewHandler.GetDrafts(profile).SingleWhenOnly(),
            SaveFacsimileCommand = _saveFacsimileCommandViewHandler.GetDrafts(profile).SingleWhenOnly(),
            GetFacsimileQuery = isFacsimileCollector ? null : _getFacsimileQueryViewHandler.GetDrafts(profile).SingleWhenOnly(),
            GetEmployeesFacsimileQuery = isFacsimileCollector ? _getEmployeesFacsimileQueryViewHandler.GetDrafts(profile).SingleWhenOnly() : null,
            SearchDocumentTypesQuery = _searchDocumentTypeQueryViewHandler.GetDrafts(profile).SingleWhenOnly(),
            GetDocumentTypeConfigurationQuery = _getDocumentTypeConfigurationQueryHandler.GetDrafts(profile).SingleWhenOnly(),
        };
    }

    /// <summary>
    /// True only when the facsimile collectors group exists and its composition lists the employee
    /// of the user's main profile, not the profile chosen in the request.
    /// </summary>
    private bool IsFacsimileCollector()
    {
        // The null check in the return statement below shows that Get may yield no group for this
        // well-known id; in that case GetComposition is never called.
        var facsimileCollectorGroup = _orgGroupService.Get(Demands.Core.Model.WellKnown.OrgGroups.FacsimileCollectorsId);
        // Taken from MainProfile rather than from the requested profile, so a user gets the same
        // collector status for every profile. For example, a user whose main employee is in the
        // group and who opens settings with a secondary profile still receives the employees
        // facsimile query and not the single facsimile query.
        var employee = _userService.User.AggregatedProfile.MainProfile.Employee;
        // A missing group means nobody is a collector, and the composition is not requested.
        return (facsimileCollectorGroup != null) &&
               _orgGroupService.GetComposition(facsimileCollectorGroup).Employees.Contains(employee);
    }
}
