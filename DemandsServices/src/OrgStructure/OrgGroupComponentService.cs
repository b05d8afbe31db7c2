/*
 * Resolves org group components into concrete people, org units and appointments, and offers
 * search-token suggestions for building such components. GetComposition turns each domain
 * component into an organization model component whose query joins the component's tokens with a
 * document-type check. It asks the organization for the matching documents and maps the returned
 * keys back through the employee, org unit and appointment services. SearchTokens picks the token
 * names for a component type, queries the organization's search index, and reshapes the result
 * lists into token groups without the tokens the caller has already selected. The organization is
 * fetched once in the constructor and shared by both paths.
 */
using System.Runtime.CompilerServices;

using Demands.Core.Model.Organization.OrgGroups;
using Demands.Infrastructure.Search.Documents;

using Microsoft.Extensions.Logging;

using OrgStructure;
using OrgStructure.Search;

using Cyriren.SearchEngine;

using SearchTokensRequest          = Cyriren.SearchEngine.SearchTokensRequest;
using TokensEntriesList            = Cyriren.SearchEngine.TokensEntriesList;
using IToken                       = Demands.Core.Model.Search.IToken;
using TokenDefinition              = Demands.Core.Model.Search.TokenDefinition;
using ModelOrgGroupComponent       = OrgStructure.Model.OrgGroups.OrgGroupComponent;
using ModelOrgGroupComponentType   = OrgStructure.Model.OrgGroups.OrgGroupComponentType;

namespace Demands.Services.OrgStructure;

public partial class OrgGroupComponentService : IOrgGroupComponentService
{
    /// <summary>
    /// Number of suggestions kept per token name after the already selected tokens are removed.
    /// </summary>
    private const int ExpectedTokenCount = 5;

    private readonly IEmployeeService                  _employeeService;
    private readonly IOrgUnitService                   _orgUnitService;
    private readonly IAppointmentService               _appointmentService;
    private readonly ITokensToQueryConverter           _tokensToQueryConverter;
    private readonly ILogger<OrgGroupComponentService> _logger;
    private readonly global::OrgStructure.Model.Organization _organization;

    public OrgGroupComponentService(IEmployeeService              employeeService,
                                 IOrgUnitService              orgUnitService,
                                 IAppointmentService          appointmentService,
                                 ITokensToQueryConverter      tokensToQueryConverter,
                                 ILogger<OrgGroupComponentService> logger)
    {
        _employeeService        = employeeService;
        _orgUnitService         = orgUnitService;
        _appointmentService     = appointmentService;
        _tokensToQueryConverter = tokensToQueryConverter;
        _logger                 = logger;
        // Taken once here, so every call on this instance works against the same organization
        // object.
        _organization = OrgStructureOrganization.Get();
    }

    /// <summary>
    /// Passes CancellationToken.None, so the organization query cannot be cancelled from here.
    /// </summary>
    public async Task<OrgGroupComposition> GetComposition(IReadOnlyCollection<OrgGroupComponent> components)
    {
        var modelGroups = await _organization.OrgGroups.GetComposition(
            components.Select(GetComponentModel),
            CancellationToken.None);

        // Each returned key is resolved through its own service, and HoldersIds unions the keys of
        // all three results into one set.
        var result = new OrgGroupComposition
                     {
                         Employees  = modelGroups.People.Select(x => _employeeService.GetEmployee(x.Key)).ToHashSet(),
                         OrgUnits   = modelGroups.OrgUnits.Select(x => _orgUnitService.Get(x.Key)).ToHashSet(),
                         Appointments = modelGroups.Appointments.Select(x => _appointmentService.Get(x.Key)).ToHashSet(),
                         HoldersIds = modelGroups.People.Keys
                                                 .Union(modelGroups.OrgUnits.Keys)
                                                 .Union(modelGroups.Appointments.Keys)
                                                 .ToHashSet()
                     };

        return result;
    }

    /// <summary>
    /// When allowedTokenNames is given, it narrows the token names for the type; null keeps them
    /// all.
    /// </summary>
    public async Task<List<OrgTokenGroup>> SearchTokens(
        string                                  term,
        OrgGroupComponentType                   type,
        IReadOnlyCollection<OrgToken>           selectedTokens,
        IReadOnlySet<string>?                   allowedTokenNames = null)
    {
        _logger.LogInformation("Searching org group components ({ComponentType}): {Term}",
                               type, term);
        // Selected tokens are later excluded from the suggestions, so the request over-asks by
        // their count: with 2 selected tokens, each token name asks for 5 + 2 = 7 entries, and
        // CreateOrgTokenGroups trims each group back to at most 5.
        var request = new SearchTokensRequest
                      {
                          Pattern      = term,
                          CountPerTokenName = ExpectedTokenCount
                                              + selectedTokens.Count,
                          TokensNames  = GetTokenNames(type, allowedTokenNames)
                      };

        // A search context is taken from the organization's current search view on each call.
        var searchContext = _organization.GetSearchView().Index.GetSearchContext();
        var tokensLists   = await searchContext.SearchTokens(request,
                                                             CancellationToken.None);

        // Groups left with no tokens after exclusion are dropped, because minCountPerGroup
        // defaults to 1.
        var result = CreateOrgTokenGroups(tokensLists,
                                          selectedTokens,
                                          ExpectedTokenCount);

        return result;
    }

    /// <summary>
    /// Builds one OrgTokenGroup per search result list, in input order, and removes groups holding
    /// fewer than minCountPerGroup tokens.
    /// </summary>
    private static List<OrgTokenGroup> CreateOrgTokenGroups(
        IEnumerable<TokensEntriesList> entries,
        IEnumerable<IToken>            tokensToExclude,
        int                            countPerGroup,
        int                            minCountPerGroup = 1)
    {
        // The ids of the tokens to exclude are compared against each entry's ValueId.
        var excludedTokenIds = tokensToExclude.Select(x => x.Id).ToHashSet();

        var existingTokenIds = new HashSet<long>();
        var result = entries.Select(x => GetTokenGroup(x, countPerGroup, excludedTokenIds))
                            .Where(x => x.Tokens.Count >= minCountPerGroup)
                            .ToList();
        return result;

        OrgTokenGroup GetTokenGroup(TokensEntriesList                   list,
                                    int                                 count,
                                    ICollection<long>                   exceptIds)
        {
            var definition = new TokenDefinition(list.TokenDefinition.Name,
                                                 list.TokenDefinition.DisplayName);

            // Excluded values are filtered before DistinctBy and Take, so they never use up one of
            // the count slots, and DistinctBy keeps the first entry for each ValueId. For example,
            // ValueIds 4, 9, 4, 2 with 9 excluded and a count of 2 yield tokens 4 and 2.
            var tokens = list
                         .Where(x => !exceptIds.Contains(x.ValueId))
                         .DistinctBy(x => x.ValueId)
                         .Take(count)
                         .Select(t => new OrgToken(t.ValueId,
                                                   definition,
                                                   false,
                                                   t.StringValue))
                         .ToList();

            existingTokenIds.AddRange(tokens.Select(x => x.Id));

            return new OrgTokenGroup(definition, tokens);
        }
    }

    /// <summary>
    /// Unknown component types throw ArgumentOutOfRangeException. The allowed-name filter keeps the
    /// order of the type's list and can leave it empty.
    /// </summary>
    private static string[] GetTokenNames(OrgGroupComponentType type,
                                          IReadOnlySet<string>? allowedTokenNames = null)
    {
        string[] tokenNames = type switch
                         {
                             OrgGroupComponentType.OrgUnit =>
                             [
                                 OrgStructureSearchTokens.OrgUnit.OrgUnitAndAncestors,
                                 OrgStructureSearchTokens.OrgUnit.DisplayName,
                                 OrgStructureSearchTokens.OrgUnit.Level,
                                 OrgStructureSearchTokens.OrgUnit.Type
                             ],
                             OrgGroupComponentType.Employee =>
                             [
                                 OrgStructureSearchTokens.Person.OrgUnitAndAncestors,
                                 OrgStructureSearchTokens.Person.OrganizationName,
                                 OrgStructureSearchTokens.Person.OrgUnitName,
                                 OrgStructureSearchTokens.Person.Name,
                                 OrgStructureSearchTokens.Person.PostName
                             ],
                             OrgGroupComponentType.Appointment =>
                             [
                                 OrgStructureSearchTokens.Appointment.OrgUnitAndAncestors,
                                 OrgStructureSearchTokens.Appointment.OrganizationName,
                                 OrgStructureSearchTokens.Appointment.OrgUnitName,
                                 OrgStructureSearchTokens.Appointment.PersonName,
                                 OrgStructureSearchTokens.Appointment.PostName,
                                 OrgStructureSearchTokens.Appointment.IsChief,
                                 OrgStructureSearchTokens.Appointment.OrgUnitLevel
                             ],
                             _ => throw new ArgumentOutOfRangeException(nameof(type), type, null)
                         };

        return allowedTokenNames is null
            ? tokenNames
            : tokenNames.Where(allowedTokenNames.Contains).ToArray();
    }

    private ModelOrgGroupComponent GetComponentModel(
        OrgGroupComponent orgGroupComponent)
    {
        ModelOrgGroupComponent component = Convert(orgGroupComponent);

        // The type check is and-ed with the token query produced by Convert, so a component is
        // meant to match only documents of its own kind; a type with no case throws
        // SwitchExpressionException.
        component.Query = orgGroupComponent.Type switch
                          {
                              OrgGroupComponentType.Employee =>
                                  Query.Build(d => d.IsPerson() & component.Query),
                              OrgGroupComponentType.OrgUnit =>
                                  Query.Build(d => d.IsOrgUnit() & component.Query),
                              OrgGroupComponentType.Appointment =>
                                  Query.Build(d => d.IsAppointment() & component.Query),
                              _ => throw new SwitchExpressionException(orgGroupComponent.Type)
                          };

        return component;
    }

    /// <summary>
    /// Builds the model component from the token query alone; GetComponentModel adds the type
    /// restriction.
    /// </summary>
    private ModelOrgGroupComponent Convert(OrgGroupComponent self)
        => new()
           {
               Type = Convert(self.Type),
               Query = _tokensToQueryConverter.GetQuery(self.Tokens)
           };

    /// <summary>
    /// Maps by member name, so both enums must share names; Enum.Parse throws ArgumentException for
    /// a name the model enum lacks.
    /// </summary>
    private ModelOrgGroupComponentType Convert(OrgGroupComponentType self)
        => Enum.Parse<ModelOrgGroupComponentType>(self.ToString());
}
