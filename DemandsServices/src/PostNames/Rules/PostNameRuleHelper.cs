/*
 * Shared helpers for the post-name rules. They recognize the org unit type and boss words, decide
 * whether to show the organization, decline phrases, and merge a post name with a unit name when
 * the end of the post overlaps the start of the unit's genitive name. The type and boss-word
 * checks are static; declension and the organization setting come from the injected services.
 */
using System.Diagnostics.CodeAnalysis;
using System.Text.RegularExpressions;
using Demands.Core;
using Demands.Core.Configurations;
using Demands.Core.Model.Extensions;
using Demands.Core.Model.Organization;
using Demands.Services.Extensions;
using Demands.Services.LanguageUtils.Declensions;

namespace Demands.Services.PostNames.Rules;

public class PostNameRuleHelper
{
    /// <summary>
    /// Unit-type words, matched as whole words against a unit name and ignoring case.
    /// </summary>
    public static readonly string[] OrgUnitTypePatterns = { "отдел", "цех", "бюро", "департамент", "управление" };
    /// <summary>
    /// Boss-word stems, matched as a prefix of the post name.
    /// </summary>
    public static readonly string[] BossPostNamePatterns = { "началь", "директ" };

    private readonly IDeclensionService declensionService;
    private readonly OrgStructureConfiguration orgStructureConfiguration;

    public PostNameRuleHelper(IDeclensionService declensionService, OrgStructureConfiguration orgStructureConfiguration)
    {
        this.declensionService = declensionService;
        this.orgStructureConfiguration = orgStructureConfiguration;
    }

    /// <summary>
    /// Splits the unit's display name on spaces and returns the last word equal to a type pattern,
    /// so "A цех 3" yields "цех". It returns null when no word matches.
    /// </summary>
    public static string? GetOrgUnitType(Appointment appointment) =>
        new[] { appointment.OrgUnit.DisplayName }
            .Select(s => s.Split(' ', StringSplitOptions.RemoveEmptyEntries)
                .LastOrDefault(x => OrgUnitTypePatterns.Contains(x, StringComparer.InvariantCultureIgnoreCase)))
            .FirstOrDefault(s => s is not null);

    public static bool StartsWithBossWord(string postName, StringComparison comparison = StringComparison.OrdinalIgnoreCase)
        => BossPostNamePatterns.Any(p => postName.StartsWith(p, comparison));

    /// <summary>
    /// With no configuration setting, the organization is shown whenever one exists with a level
    /// other than None. A setting only chooses for real organizations; non-real ones are never
    /// shown.
    /// </summary>
    public bool ShouldShowOrganization(Appointment appointment)
    {
        var organization = appointment.GetOrganization()!;
        bool isRealOrganization = organization is not null && organization.Level != OrgUnitLevel.None;

        if (orgStructureConfiguration.ShowOrganizationInPostNameAndOrgUnitName is null)
            return isRealOrganization;

        if (isRealOrganization)
        {
            return orgStructureConfiguration.ShowOrganizationInPostNameAndOrgUnitName.Value;
        }
        else
        {
            return false;
        }
    }

    /// <summary>
    /// Null, no case, or the normative case return the phrase unchanged without calling the
    /// declension service.
    /// </summary>
    [return: NotNullIfNotNull(nameof(normativePhrase))]
    public string? ApplyDeclension(string? normativePhrase, DeclensionCase? declensionCase = null)
            => normativePhrase is null || declensionCase is null or DeclensionCase.Normative
        ? normativePhrase
        : declensionService.Phrase(normativePhrase, declensionCase.Value);

    public string GetPostNameWithOrganization(Appointment appointment)
    {
        var organization = appointment.GetOrganization()!;

        if (!ShouldShowOrganization(appointment))
            return appointment.PostName;

        return $"{appointment.PostName}, {organization.DisplayName}";
    }

    /// <summary>
    /// The greedy pattern takes everything from the first "(" to the last ")" as one addition and
    /// cuts it out of the post before matching. The addition is re-attached unless it is listed in
    /// excludedAdditions.
    /// </summary>
    public string MergePostNameAndOrgUnitName(string postName, string nominativeOrgUnitName, IReadOnlySet<string>? excludedAdditions = null, StringComparison comparison = StringComparison.OrdinalIgnoreCase)
    {
        string? addition = Regex.Matches(postName, @"\(.+\)")
            .Select(m => m.Value)
            .SingleOrDefault();
        string postNamePure = addition is null ? postName : postName.Replace(addition, string.Empty).Trim();
        var hasAddition = MergeHasAddition(excludedAdditions, addition);

        string orgUnitName = declensionService.Phrase(nominativeOrgUnitName, DeclensionCase.Genitive)!;

        string result;
        // Example: the post "ab cd" and the genitive unit name "cd ef" overlap by 2, so the result
        // is "ab" + " " + "cd ef", capitalized. With no overlap, the result is "post (addition),
        // Unit", using the nominative unit name.
        int maxOverlayLength = GetMaxOverlayLength(postNamePure, orgUnitName, comparison);
        if (maxOverlayLength == 0)
        {
            result = (hasAddition ? (postNamePure + " " + addition).Trim() : postNamePure).Capitalize() + ", " + nominativeOrgUnitName.Capitalize();
        }
        else
        {
            // The overlapping tail is cut from the post name and replaced by the lowercased
            // genitive unit name, with the addition placed last.
            string notMatchedPostName = postNamePure[..^maxOverlayLength].Trim();
            string matchedOrgUnitName = orgUnitName.Trim().ToLower();
            result = hasAddition
                ? $"{notMatchedPostName} {matchedOrgUnitName} {addition}"
                : notMatchedPostName + " " + matchedOrgUnitName;
        }

        return result.Trim().Capitalize();
    }

    private static bool MergeHasAddition(IReadOnlySet<string>? excludedAdditions, string? addition)
    {
        if (addition is null)
            return false;

        if (excludedAdditions is not null && excludedAdditions.Contains(addition))
            return false;

        return true;
    }

    /// <summary>
    /// Tries every length from 1 up to the shorter string and keeps the largest length at which the
    /// last characters of s1 equal the first characters of s2. A result of 0 means no overlap.
    /// </summary>
    private static int GetMaxOverlayLength(string s1, string s2, StringComparison comparison = StringComparison.OrdinalIgnoreCase)
    {
        int maxOverlayLength = 0;
        for (int i = 0; i < Math.Min(s1.Length, s2.Length); i++)
        {
            if (string.Compare(s2, 0, s1, s1.Length - 1 - i, i + 1, comparison) == 0)
                maxOverlayLength = i + 1;
        }

        return maxOverlayLength;
    }
}
