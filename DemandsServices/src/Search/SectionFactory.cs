/*
 * Builds the default sections of an aggregated profile and returns them as data DTOs, in this
 * order: incoming, outgoing, archive and all documents. Each tab filters by at most one document
 * user status token and sorts by one token definition. Attention tabs count new arrivals and feed
 * their section's primary counters. Every section and tab belongs to the profile's main profile
 * and its real employee. Each one gets its id from a hash of the profile id and a key.
 */
using System.Security.Cryptography;
using System.Text;
using Demands.Core.Data.DTO.Search;
using Demands.Core.Data.Extensions;
using Demands.Core.Data.Interfaces;
using Demands.Core.Model;
using Demands.Core.Model.Profiles;
using Demands.Core.Model.Search;

namespace Demands.Services.Search;

/// <summary>
/// The default sections: incoming work (what waits for the user), outgoing documents and the
/// archive. Ids are derived from the profile and the tab's key, so they stay the same each time
/// the defaults are made.
/// </summary>
public class SectionFactory : ISectionFactory
{
    /// <summary>
    /// Supplies the status definition used for filters, the sort definitions and the default
    /// suggestion definitions.
    /// </summary>
    private readonly TokenDefinitionProvider _definitions;
    private readonly ITokenFactory _tokenFactory;

    public SectionFactory(TokenDefinitionProvider definitions, ITokenFactory tokenFactory)
    {
        _definitions = definitions;
        _tokenFactory = tokenFactory;
    }

    public List<SectionDataDTO> CreateDefault(AggregatedProfile profile)
    {
        // Keys must stay unique within a profile, because a repeated key gives the same id. The
        // considered tab passes Outdated and OutdatedApproved OR-ed together into a single status
        // value.
        var sections = new List<Section>
        {
            CreateSection(profile, "incoming", "Входящие",
                CreateTab(profile, "incoming.consideration", "На рассмотрении", DocumentUserStatus.UnderConsideration, _definitions.LastApprovementDeliveryTime, SortDirection.Descending, true),
                CreateTab(profile, "incoming.inwork", "В работе", DocumentUserStatus.InWork, _definitions.LastImplementationDeliveryTime, SortDirection.Descending, true),
                CreateTab(profile, "incoming.acquaintance", "На ознакомлении", DocumentUserStatus.InOnAcquaintance, _definitions.CreateTime, SortDirection.Descending, true),
                CreateTab(profile, "incoming.expired", "Просроченные", DocumentUserStatus.Expired, _definitions.Deadline, SortDirection.Ascending, true),
                CreateTab(profile, "incoming.delegated", "Поручено", DocumentUserStatus.InWorkDelegated, _definitions.LastImplementationDelegationTime, SortDirection.Descending, false),
                CreateTab(profile, "incoming.control", "На контроле", DocumentUserStatus.OnControl, _definitions.Deadline, SortDirection.Ascending, false)),
            CreateSection(profile, "outgoing", "Исходящие",
                CreateTab(profile, "outgoing.drafts", "Черновики", DocumentUserStatus.WorkedOnMyDrafts, _definitions.LastEditTime, SortDirection.Descending, false),
                CreateTab(profile, "outgoing.editing", "На доработке", DocumentUserStatus.WaitingOnMyEditing, _definitions.LastEditTime, SortDirection.Descending, true),
                CreateTab(profile, "outgoing.sent", "Отправленные", DocumentUserStatus.Sent, _definitions.CreateTime, SortDirection.Descending, false)),
            CreateSection(profile, "archive", "Архив",
                CreateTab(profile, "archive.considered", "Рассмотренные", DocumentUserStatus.Outdated | DocumentUserStatus.OutdatedApproved, _definitions.LastApprovementTime, SortDirection.Descending, false),
                CreateTab(profile, "archive.implemented", "Исполненные", DocumentUserStatus.Implemented, _definitions.LastImplementationTime, SortDirection.Descending, false)),
            CreateSection(profile, "all", "Все документы", CreateAllDocumentsTab(profile))
        };

        // The section cache keeps these DTOs and replaces any of them with a stored section that
        // has the same id.
        return sections.Select(x => x.ToDataDTO()).ToList();
    }

    private Section CreateSection(AggregatedProfile profile, string key, string name, params Tab[] tabs)
    {
        // Among the default tabs, consideration, in work, acquaintance, expired and editing are
        // attention tabs, so they become primary counters. The secondary counters start empty.
        var attentionTabs = tabs.Where(x => x.Content == TabContent.Attention).ToList();
        return new Section
        {
            Id = GetId(profile, key),
            Name = name,
            Profile = profile.MainProfile,
            Employee = profile.MainProfile.RealEmployee,
            Tabs = tabs.ToList(),
            PrimaryCounterTabs = attentionTabs,
            SecondaryCounterTabs = new List<Tab>(),
            SuggestedTokenDefinitions = _definitions.DefaultSuggestDefinitions()
        };
    }

    /// <summary>
    /// An attention tab counts the documents that newly came into it (<see cref="TabCounterStrategy.Real"/>);
    /// a tab without a status lists every document.
    /// </summary>
    private Tab CreateTab(AggregatedProfile profile, string key, string name, DocumentUserStatus? status,
        TokenDefinition sortDefinition, SortDirection sortDirection, bool attention) => new()
    {
        Id = GetId(profile, key),
        Name = name,
        Employee = profile.MainProfile.RealEmployee,
        CreateTime = DateTime.MinValue,
        Tokens = status == null ? [] : [_tokenFactory.Create(_definitions.DocumentUserStatus, status.Value)],
        SortTokenDefinition = sortDefinition,
        SortDirection = sortDirection,
        Content = attention ? TabContent.Attention : TabContent.Documents,
        CounterStrategy = attention ? TabCounterStrategy.Real : TabCounterStrategy.None
    };

    /// <summary>The tab of every document the user may see, by its well-known id (the search aliases open it).</summary>
    private Tab CreateAllDocumentsTab(AggregatedProfile profile)
    {
        // The tab is created with the key "all", the same key as its section, so its hashed id
        // equals the section's id until the next line replaces it with the well-known id.
        var tab = CreateTab(profile, "all", "Все", null, _definitions.CreateTime, SortDirection.Descending, false);
        tab.Id = WellKnownSection.All.AllDocumentsTabId;
        return tab;
    }

    private static Guid GetId(AggregatedProfile profile, string key)
    {
        // Hashes the profile id in its 32-digit "N" form, a slash and the key, for example
        // "incoming.inwork". The 16-byte MD5 digest fills exactly one Guid, so the same profile
        // and key give the same id every time.
        var hash = MD5.HashData(Encoding.UTF8.GetBytes($"{profile.Id:N}/{key}"));
        return new Guid(hash);
    }
}
