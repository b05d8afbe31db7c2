using Demands.Core.Model.Organization;
using Cyriren.SearchEngine;

namespace Demands.Infrastructure.Search.Extensions;

/// <summary>
/// The usual shape of person, unit and time tokens of the document index.
/// </summary>
public static class TokenDefinitionBuilderExtensions
{
    /// <summary>
    /// An employee value: its id is the keyword, the short name (last name with initials) is shown,
    /// and both the full and the short name are search terms.
    /// </summary>
    public static ITokenDefinitionBuilder<T, Employee> Employee<T>(this ITokenDefinitionBuilder<T, Employee> self) =>
        self
            .Guid(x => x.Id, keyword: true)
            .String(x => x.GetLastNameWithInitials())
            .Terms(x => new[] { x.GetFullName(), x.GetLastNameWithInitials() });

    /// <summary>
    /// An org unit value: its id is the keyword, the display name is shown, and the display and
    /// the full name are search terms.
    /// </summary>
    public static ITokenDefinitionBuilder<T, OrgUnit> OrgUnit<T>(this ITokenDefinitionBuilder<T, OrgUnit> self) =>
        self
            .Guid(x => x.Id, keyword: true)
            .String(x => x.DisplayName)
            .Terms(x => new[] { x.DisplayName, x.GetFullName() }.Where(t => !string.IsNullOrWhiteSpace(t)).Distinct());

    /// <summary>The number a time sorts by: its ticks, so later times sort higher.</summary>
    public static long GetSortOrder(this DateTime self) => self.Ticks;
}
