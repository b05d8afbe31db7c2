/*
 * Builds the nominative full post name, optionally with the organization, and only when no
 * declension case is set. Ordered checks on the lowercased post and unit names pick the layout: a
 * secretary with the boss's name, a merged post and unit name, the post alone when the unit
 * contains one of three fixed words, the post with the repeated unit-type word dropped, or the
 * post alone when both names contain a marker token. Anything else falls through to the custom
 * boss-or-deputy layout.
 */
using System;
using System.Linq;
using Demands.Core;
using Demands.Core.Model.Extensions;
using Demands.Core.Model.Organization;
using Demands.Services.Extensions;
using Demands.Services.LanguageUtils.Declensions;
using Solo.Toolbox.Chains;

namespace Demands.Services.PostNames.Rules;

public class FullPostNameWithOrganizationRule : IPostNameFormatRule
{
    /// <summary>
    /// If both the post name and the unit name contain any of these substrings, the post is shown
    /// without the unit. One entry ends with a space, so it matches only when more text follows it.
    /// </summary>
    private static readonly string[] BossOrDeputyTokens = { "управлен", "бухгалтер", "центр", "отдела ", "штаб", "генеральн", "автотранспортн", "социально-бытов", "главн", "директор" };
    private readonly IDeclensionService declensionService;
    private readonly PostNameRuleHelper ruleHelper;

    public FullPostNameWithOrganizationRule(IDeclensionService declensionService, PostNameRuleHelper postNameRuleHelper)
    {
        this.declensionService = declensionService;
        ruleHelper = postNameRuleHelper;
    }

    public bool IsDependentOn(IChainStep step) => step is Declensions.PostNameWithOrganizationRule;

    public void Execute(PostNameFormatContext context)
    {
        // Any declension case leaves the work to the declension rules.
        if (context.Settings.DeclensionCase is not null)
            return;

        context.Result = Execute(context.Appointment, context.Settings.HasOrganization);
    }

    private string Execute(Appointment appointment, bool hasOrganization = false)
    {
        // The local function reads hasOrganization when it is called, so it sees the value after
        // the ShouldShowOrganization override below.
        string GetPostName() => hasOrganization ? ruleHelper.GetPostNameWithOrganization(appointment) : appointment.PostName;

        if (!ruleHelper.ShouldShowOrganization(appointment))
            hasOrganization = false;

        // The organization is used only when hasOrganization is true.
        var organization = appointment.GetOrganization()!;

        string postName = appointment.PostName.ToLower().Trim();

        string orgUnitName = appointment.OrgUnit.DisplayName;
        // Only the unit part is lowercased; the organization's display name keeps its case and is
        // appended after ", ".
        string normalizedOrgUnitName = hasOrganization
            ? orgUnitName.ToLower().Trim() + ", " + organization.DisplayName
            : orgUnitName.ToLower().Trim();

        // A secretary's post, followed by the boss's last name and initials in parentheses, takes
        // priority over every other layout.
        var boss = appointment.GetSecretaryBoss();
        if (boss is not null)
            return appointment.PostName + " (" + boss.Employee!.GetLastNameWithInitials() + ")";

        // The merge runs only without the organization, and declines the lowercased unit name to
        // the genitive inside the helper.
        if (postName.Contains("управления") && normalizedOrgUnitName.StartsWith("управление") && !hasOrganization)
            return ruleHelper.MergePostNameAndOrgUnitName(appointment.PostName, normalizedOrgUnitName, comparison: StringComparison.OrdinalIgnoreCase);

        if (normalizedOrgUnitName.Contains("профсоюз"))
            return GetPostName();

        if (normalizedOrgUnitName.Contains("управление"))
            return GetPostName();

        if (normalizedOrgUnitName.Contains("администрация"))
            return GetPostName();

        // Example: the post "X отдела" with the unit "отдел 5" gives "X отдела 5". Replace removes
        // every occurrence from the lowercased unit name, and any organization suffix stays at the
        // end.
        if (postName.EndsWith("отдела") && normalizedOrgUnitName.StartsWith("отдел"))
            return appointment.PostName + normalizedOrgUnitName.Replace("отдел", "");

        if (postName.EndsWith("цеха") && normalizedOrgUnitName.StartsWith("цех"))
            return appointment.PostName + normalizedOrgUnitName.Replace("цех", "");

        if (postName.EndsWith("департамента") && normalizedOrgUnitName.StartsWith("департамент"))
            return appointment.PostName + normalizedOrgUnitName.Replace("департамент", "");

        if (IsCustomBossOrDeputy(postName) && IsCustomBossOrDeputy(normalizedOrgUnitName))
            return GetPostName();

        return GetCustomBossOrDeputy(appointment, postName, hasOrganization);
    }

    /// <summary>
    /// An empty post name yields just the unit's display name. A high-level boss who is not a top
    /// manager and whose post lacks a leading boss word gets " - начальник " plus the unit name,
    /// declined to the genitive unless it is all digits. Everyone else gets ", " plus the unit
    /// name. hasOrganization switches the unit name to FullDisplayName.
    /// </summary>
    private string GetCustomBossOrDeputy(Appointment appointment, string normalizedPostName, bool hasOrganization)
    {
        var orgUnit = appointment.OrgUnit;

        string orgUnitName = orgUnit.DisplayName;
        if (appointment.PostName.IsNullOrWhiteSpace())
            return orgUnitName;

        var orgOrgUnitName = hasOrganization ? orgUnit.FullDisplayName : orgUnitName;
        string orgOrgUnitPart;
        if (appointment.IsHiLevelBoss() && !PostNameRuleHelper.StartsWithBossWord(normalizedPostName, StringComparison.OrdinalIgnoreCase) && !appointment.IsTopManager())
            orgOrgUnitPart = orgOrgUnitName.All(char.IsDigit)
                ? " - начальник " + orgOrgUnitName
                : " - начальник " + declensionService.Phrase(orgOrgUnitName, DeclensionCase.Genitive)!;
        else
            orgOrgUnitPart = ", " + orgOrgUnitName;
        return appointment.PostName + orgOrgUnitPart;
    }

    /// <summary>
    /// Contains here is ordinal and case-sensitive, which is why callers pass lowercased names.
    /// </summary>
    private static bool IsCustomBossOrDeputy(string name) => BossOrDeputyTokens.Any(name.Contains);
}
